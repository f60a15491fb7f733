using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Managers;
using MySqlConnector;
using Xunit;

namespace Security.Tests.Core
{
    [Collection(MariaDbFixture.Collection)]
    public class DatabaseTodoSubDataSourceTests
    {
        private readonly MariaDbFixture database;

        public DatabaseTodoSubDataSourceTests(MariaDbFixture database)
        {
            this.database = database;
        }

        [Fact]
        public void OpenCreatesTheMissingTodoTableAndKeepsAnExistingOne()
        {
            this.database.Execute("CREATE DATABASE fresh");
            var connectionString = new MySqlConnectionStringBuilder(this.database.ConnectionString) { Database = "fresh" }.ConnectionString;
            var todo = new TodoEntity { ConnectionID = Guid.NewGuid(), Name = "Patch" };

            Open(connectionString).Todo.SaveTodo(todo);
            var reopened = Open(connectionString);

            Assert.IsType<MySQLTodoSubDataSource>(reopened.Todo);
            Assert.Same(reopened, reopened.Todo.Parent);
            Assert.True(reopened.Todo.TodoExists(todo.ID));
        }

        [Fact]
        public void SaveTodoInsertsThenUpdatesKeepingCreation()
        {
            var dataSource = Open(this.database.ConnectionString);
            var creator = Guid.NewGuid();
            this.LogsIn("root", creator);
            var todo = new TodoEntity
            {
                ConnectionID = Guid.NewGuid(), Name = "Renew certificate", Priority = 2, Data = "<data/>", IsPrivate = true,
                CustomField1 = "a", CustomField2 = "b", CustomField3 = "c", Comment = "ask ops", Status = 1,
                AssignedToUserID = Guid.NewGuid(), DueDate = new DateTime(2030, 1, 15, 9, 0, 0), CreationDate = new DateTime(2030, 1, 1, 8, 0, 0),
            };

            Assert.False(dataSource.Todo.TodoExists(todo.ID));
            dataSource.Todo.SaveTodo(todo);
            Assert.True(dataSource.Todo.TodoExists(todo.ID));

            var saved = Assert.Single(dataSource.Todo.GetTodo(new TodoFilter { TodoID = todo.ID }));
            Assert.Equal(
                new object[] { todo.ConnectionID, "Renew certificate", 2, "<data/>", true, "a", "b", "c", "ask ops", 1, todo.AssignedToUserID, todo.DueDate, null, todo.CreationDate },
                new object[] { saved.ConnectionID, saved.Name, saved.Priority, saved.Data, saved.IsPrivate, saved.CustomField1, saved.CustomField2, saved.CustomField3, saved.Comment, saved.Status, saved.AssignedToUserID, saved.DueDate, saved.ClosedDate, saved.CreationDate });
            var row = Row(dataSource, todo.ID);
            Assert.Equal(creator.ToString(), row["UserInfoID"].ToString());
            Assert.Equal(Environment.UserName, row["CreatedByUserName"]);
            Assert.Equal("root", row["CreatedByLoggedUserName"]);

            // Another database user changes it.
            this.database.Execute("CREATE USER 'editor'@'localhost'; GRANT ALL ON rdm.* TO 'editor'@'localhost'");
            var editor = Open(new MySqlConnectionStringBuilder(this.database.ConnectionString) { UserID = "editor" }.ConnectionString);
            var modifier = Guid.NewGuid();
            this.LogsIn("editor", modifier);
            todo.Name = "Certificate renewed";
            todo.Status = 3;
            todo.ClosedDate = new DateTime(2030, 1, 14, 17, 30, 0);
            todo.AssignedToUserID = null;
            todo.CreationDate = new DateTime(2031, 1, 1);
            editor.Todo.SaveTodo(todo);

            saved = Assert.Single(editor.Todo.GetTodo(new TodoFilter { TodoID = todo.ID }));
            Assert.Equal(new object[] { "Certificate renewed", 3, todo.ClosedDate, null, new DateTime(2030, 1, 1, 8, 0, 0) }, new object[] { saved.Name, saved.Status, saved.ClosedDate, saved.AssignedToUserID, saved.CreationDate });
            row = Row(editor, todo.ID);
            Assert.Equal(modifier.ToString(), row["UserInfoID"].ToString());
            Assert.Equal("root", row["CreatedByLoggedUserName"]);
            Assert.Equal("editor", row["ModifiedLoggedUserName"]);
        }

        [Fact]
        public void GetTodoNarrowsByEachFilter()
        {
            var todos = Open(this.database.ConnectionString).Todo;
            Guid connectionA = Guid.NewGuid(), connectionB = Guid.NewGuid(), owner1 = Guid.NewGuid(), owner2 = Guid.NewGuid(), owner3 = Guid.NewGuid();
            var a = this.Save(todos, "a", connectionA, owner1, 1, new DateTime(2030, 1, 1), new DateTime(2029, 6, 1));
            var b = this.Save(todos, "b", connectionA, owner2, 2, new DateTime(2030, 1, 10), new DateTime(2029, 6, 10));
            var c = this.Save(todos, "c", connectionB, owner3, 3, new DateTime(2030, 1, 20), new DateTime(2029, 6, 20));
            var mine = new[] { a, b, c };
            Func<TodoFilter, string> find = filter => string.Concat(todos.GetTodo(filter).Where(t => mine.Contains(t.ID)).Select(t => t.Name).OrderBy(n => n));

            Assert.Null(todos.GetTodo(null));
            Assert.Equal("abc", find(new TodoFilter()));
            Assert.Equal("b", find(new TodoFilter { TodoID = b }));
            Assert.Equal("ab", find(new TodoFilter { ConnectionID = connectionA }));
            Assert.Equal("a", find(new TodoFilter { TodoID = a, ConnectionID = connectionA }));
            Assert.Equal("", find(new TodoFilter { TodoID = c, ConnectionID = connectionA }));
            Assert.Equal("a", find(new TodoFilter { UserInfoID = new[] { owner1 } }));
            Assert.Equal("ac", find(new TodoFilter { UserInfoID = new[] { owner1, owner3 } }));
            Assert.Equal("b", find(new TodoFilter { Status = new[] { 2 } }));
            Assert.Equal("bc", find(new TodoFilter { Status = new[] { 2, 3 } }));
            Assert.Equal("b", find(new TodoFilter { ConnectionID = connectionA, Status = new[] { 2, 3 } }));
            Assert.Equal("bc", find(new TodoFilter { DueStartDateTime = new DateTime(2030, 1, 10), DueEndDateTime = new DateTime(2030, 1, 20) }));
            Assert.Equal("abc", find(new TodoFilter { DueStartDateTime = new DateTime(2030, 1, 10) }));
            Assert.Equal("ab", find(new TodoFilter { CreationStartDateTime = new DateTime(2029, 6, 1), CreationEndDateTime = new DateTime(2029, 6, 10) }));
            Assert.Equal("abc", find(new TodoFilter { CreationEndDateTime = new DateTime(2029, 6, 10) }));
        }

        [Fact]
        public void DeleteTodosRemovesOnlyThatConnectionsTodosInTheTransaction()
        {
            var todos = Open(this.database.ConnectionString).Todo;
            var connection = new Connection { ID = Guid.NewGuid() };
            var other = Guid.NewGuid();
            var ids = new[] { this.Save(todos, "a", connection.ID), this.Save(todos, "b", connection.ID), this.Save(todos, "c", other) };

            using (var sql = new MySqlConnection(this.database.ConnectionString))
            {
                sql.Open();
                using (var transaction = sql.BeginTransaction())
                {
                    todos.DeleteTodos(connection, transaction);
                    transaction.Rollback();
                }

                Assert.All(ids, id => Assert.True(todos.TodoExists(id)));

                using (var transaction = sql.BeginTransaction())
                {
                    todos.DeleteTodos(connection, transaction);
                    transaction.Commit();
                }
            }

            Assert.Equal(new[] { false, false, true }, ids.Select(todos.TodoExists));
            Assert.Empty(todos.GetTodo(new TodoFilter { ConnectionID = connection.ID }));
        }

        [Fact]
        public void SQLServerAttachmentsAndPrivateAttachmentsAreSupported()
        {
            var attachments = new SQLServerAttachmentSubDataSource();

            Assert.True(attachments.IsSupported);
            Assert.True(attachments.IsPrivateAttachmentSupported);
        }

        private static MySQLConnectionDataSource Open(string connectionString)
        {
            Environment.SetEnvironmentVariable(MySQLConnectionDataSource.ConnectionStringSetting, connectionString);
            var dataSource = new MySQLConnectionDataSource();
            dataSource.Open();
            DataSourceManager.DataSource = dataSource;
            return dataSource;
        }

        /// <summary>
        /// Gives the database user a row with this ID, which the open data source finds as a login
        /// finds its user.
        /// </summary>
        private void LogsIn(string name, Guid id)
        {
            this.database.Execute(string.Format("REPLACE INTO rdm.UserInfo (ID, Name) VALUES ('{0}', '{1}')", id, name));
            DataSourceManager.DataSource.Refresh();
        }

        private Guid Save(TodoSubDataSource todos, string name, Guid connectionID, Guid? owner = null, int status = 0, DateTime? due = null, DateTime? created = null)
        {
            if (owner != null)
            {
                this.LogsIn("root", owner.Value);
            }

            var todo = new TodoEntity { Name = name, ConnectionID = connectionID, Status = status, DueDate = due, CreationDate = created ?? DateTime.UtcNow.Date };
            todos.SaveTodo(todo);
            return todo.ID;
        }

        private static DataRow Row(MySQLConnectionDataSource dataSource, Guid id)
        {
            return dataSource.GetData("SELECT * FROM Todo WHERE ID = @ID", dataSource.CreateParameter("@ID", dataSource.GetGuidValue(id))).Rows[0];
        }
    }
}
