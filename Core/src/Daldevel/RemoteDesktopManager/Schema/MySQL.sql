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

-- Entries: each one stored as the XML of its Connection, with the columns it is found by. A
-- private entry belongs to the vault of its owner.
CREATE TABLE IF NOT EXISTS Connections (
    ID CHAR(36) NOT NULL PRIMARY KEY,
    Name VARCHAR(255) NULL,
    GroupName VARCHAR(1024) NULL,
    ConnectionType VARCHAR(64) NOT NULL,
    IsPrivate TINYINT(1) NOT NULL DEFAULT 0,
    OwnerUserInfoID CHAR(36) NULL,
    Data LONGTEXT NOT NULL
) DEFAULT CHARSET=utf8mb4;

-- The data source's settings, one row; without it every setting is off.
CREATE TABLE IF NOT EXISTS DataSourceSettings (
    ID INT NOT NULL PRIMARY KEY,
    AllowUserSpecificSettings TINYINT(1) NOT NULL DEFAULT 0,
    AllowLocalSpecificSettings TINYINT(1) NOT NULL DEFAULT 0,
    DisableLocalFavorites TINYINT(1) NOT NULL DEFAULT 0,
    PasswordHistory INT NOT NULL DEFAULT 0,
    AllowOfflineEdit TINYINT(1) NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- The users and their rights, found by the database user name. A database user without a row
-- owns the data source and is its administrator.
CREATE TABLE IF NOT EXISTS UserInfo (
    ID CHAR(36) NOT NULL PRIMARY KEY,
    Name VARCHAR(255) NOT NULL UNIQUE,
    IsAdministrator TINYINT(1) NOT NULL DEFAULT 0,
    CanAdd TINYINT(1) NOT NULL DEFAULT 0,
    CanEdit TINYINT(1) NOT NULL DEFAULT 0,
    CanDelete TINYINT(1) NOT NULL DEFAULT 0,
    CanImport TINYINT(1) NOT NULL DEFAULT 0,
    CanExport TINYINT(1) NOT NULL DEFAULT 0,
    CanMove TINYINT(1) NOT NULL DEFAULT 0,
    CanViewPassword TINYINT(1) NOT NULL DEFAULT 0,
    CanViewInformations TINYINT(1) NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- The rights a user's role gives, by the name of the right.
CREATE TABLE IF NOT EXISTS UserRoleRight (
    UserInfoID CHAR(36) NOT NULL,
    RightName VARCHAR(64) NOT NULL,
    PRIMARY KEY (UserInfoID, RightName)
) DEFAULT CHARSET=utf8mb4;
