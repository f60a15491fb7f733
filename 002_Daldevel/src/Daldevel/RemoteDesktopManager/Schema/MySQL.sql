-- Tables of the MariaDB/MySQL data source. Each statement creates its table only where it is
-- missing, so the script runs every time the data source is opened.

CREATE TABLE IF NOT EXISTS Todo (
    ID CHAR(36) NOT NULL PRIMARY KEY,
    ConnectionID CHAR(36) NULL,
    DueDate DATETIME NULL,
    Name VARCHAR(255) NULL,
    Priority INT NOT NULL DEFAULT 0,
    Data LONGTEXT NULL,
    UserInfoID CHAR(36) NULL,
    SecurityGroup CHAR(36) NULL,
    ClosedDate DATETIME NULL,
    IsPrivate TINYINT(1) NOT NULL DEFAULT 0,
    CustomField1 VARCHAR(255) NULL,
    CustomField2 VARCHAR(255) NULL,
    CustomField3 VARCHAR(255) NULL,
    Comment LONGTEXT NULL,
    Status INT NOT NULL DEFAULT 0,
    AssignedToUserID CHAR(36) NULL,
    CreationDate DATETIME NOT NULL,
    CreatedByUserName VARCHAR(255) NULL,
    CreatedByLoggedUserName VARCHAR(255) NULL,
    ModifiedDate DATETIME NULL,
    ModifiedUsername VARCHAR(255) NULL,
    ModifiedLoggedUserName VARCHAR(255) NULL
) DEFAULT CHARSET=utf8mb4;
