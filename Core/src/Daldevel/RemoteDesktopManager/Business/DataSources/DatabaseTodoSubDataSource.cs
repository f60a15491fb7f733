using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// Todo implementation of the database
    /// </summary>
    public abstract class DatabaseTodoSubDataSource : TodoSubDataSource
    {
        /// <summary>
        /// The 22 values use positional ? markers, so the parameters in prmsInsert are listed in
        /// exactly this column order; reordering either side would put values into the wrong
        /// columns.
        /// </summary>
        private const string INSERT_TODO = "INSERT INTO {0}Todo (ID, ConnectionID, DueDate, Name, Priority, Data, UserInfoID, SecurityGroup, ClosedDate, IsPrivate, CustomField1, CustomField2, CustomField3, Comment, Status, AssignedToUserID, CreationDate, CreatedByUserName, CreatedByLoggedUserName, ModifiedDate, ModifiedUsername, ModifiedLoggedUserName) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?);";

        private const string UPDATE_TODO = "\nUPDATE {0}Todo\nSET \n    DueDate = ?\n    ,Name = ?\n    ,Priority = ?\n    ,Data = ?\n    ,UserInfoID = ?\n    ,SecurityGroup = ?\n    ,ClosedDate = ?\n    ,IsPrivate = ?\n    ,CustomField1 = ?\n    ,CustomField2 = ?\n    ,CustomField3 = ?\n    ,Comment = ?\n    ,Status = ?\n    ,AssignedToUserID = ?\n    ,ModifiedDate = ?\n    ,ModifiedUsername = ?\n    ,ModifiedLoggedUserName = ?\n WHERE ID = ?";

        /// <summary>
        /// Every column that TodoEntity.FromDataRow reads. It ends with a line break because the
        /// WHERE clause is appended to it.
        /// </summary>
        private const string SELECT_TODO = "\nSELECT ID\n    ,ConnectionID\n    ,DueDate\n    ,Name\n    ,Priority\n    ,Data\n    ,ClosedDate\n    ,IsPrivate\n    ,CustomField1\n    ,CustomField2\n    ,CustomField3\n    ,Comment\n    ,Status\n    ,AssignedToUserID\n    ,CreationDate\nFROM {0}Todo\n";

        private const string DELETE_TODO_FROM_CONNECTIONID = "DELETE FROM {0}Todo WHERE ConnectionID = @ConnectionID;";

        /// <summary>
        /// Counts the to-dos with the ID.
        /// </summary>
        private const string TODO_EXISTS = "SELECT COUNT(*) FROM {0}Todo WHERE ID = @ID;";

        /// <inheritdoc />
        public override bool IsSupported
        {
            // Returns true unconditionally, so this sub data source reports itself usable for any
            // database parent.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the Main parent
        /// </summary>
        protected DatabaseConnectionDataSource DataSource
        {
            // The as cast yields null when the parent is another type, and every method below
            // dereferences this property, so the parent must be a DatabaseConnectionDataSource.
            get { return Parent as DatabaseConnectionDataSource; }
        }

        /// <inheritdoc />
        public override void DeleteTodos(Connection connection, IDbTransaction transaction)
        {
            // The connection's ID passes through GetGuidValue so the Guid is stored in the form
            // the parent database uses.
            IDbDataParameter[] parameters =
            {
                DataSource.CreateParameter("@ConnectionID", DataSource.GetGuidValue(connection.ID))
            };

            // Runs on the caller's transaction, so the deletion commits or rolls back together
            // with the caller's other work.
            DataSource.ExecuteNonQuery(String.Format(DELETE_TODO_FROM_CONNECTIONID, DataSource.SQLTablePrefix), transaction, parameters);
        }

        /// <inheritdoc />
        public override List<TodoEntity> GetTodo(TodoFilter todoFilter)
        {
            // A null filter gives null rather than an empty list, as does a null result from
            // GetData below; callers must handle both.
            if (todoFilter == null)
            {
                return null;
            }

            string sqlValue = String.Format(SELECT_TODO, DataSource.SQLTablePrefix);

            List<IDbDataParameter> prms = new List<IDbDataParameter>();

            List<string> wheres = new List<string>();

            if (todoFilter.TodoID != null)
            {
                prms.Add(DataSource.CreateParameter("@ID", DataSource.GetGuidValue(todoFilter.TodoID)));
                wheres.Add("ID = @ID");
            }

            if (todoFilter.ConnectionID != null)
            {
                prms.Add(DataSource.CreateParameter("@ConnectionID", DataSource.GetGuidValue(
                todoFilter.ConnectionID)));
                wheres.Add("ConnectionID = @ConnectionID");
            }

            if (!ArrayUtils.IsNullOrEmpty(todoFilter.UserInfoID))
            {
                int i = 0;
                string wh = null;

                // The lambda captures i and wh, so the counter and the list text carry over from
                // one element to the next.
                todoFilter.UserInfoID.ForEach(g =>
                {
                    prms.Add(DataSource.CreateParameter("@ID" + i.ToString(CultureInfo.InvariantCulture), DataSource.GetGuidValue(g)));
                    i++;
                    // For two IDs this builds " @ID0,@ID1", with a leading space, giving
                    // "UserInfoID IN( @ID0,@ID1)".
                    wh = wh == null ? (" @ID" + (i - 1)) : wh + "," + ("@ID" + (i - 1));
                });

                // A single ID uses plain equality against @ID0; the list text built above is then
                // not used.
                if (todoFilter.UserInfoID.Length == 1)
                {
                    wheres.Add("UserInfoID = @ID0");
                }
                else
                {
                    wheres.Add("UserInfoID IN(" + wh + ")");

                }
            }

            // Same scheme as the user IDs: parameters @Status0, @Status1, and so on, with equality
            // for one value and IN for several.
            if (!ArrayUtils.IsNullOrEmpty(todoFilter.Status))
            {
                int i = 0;
                string wh = null;

                todoFilter.Status.ForEach(g =>
                    {
                        prms.Add(DataSource.CreateParameter("@Status" + i.ToString(CultureInfo.InvariantCulture), g));
                        i++;
                        wh = wh == null ? (" @Status" + (i - 1)) : wh + "," + ("@Status" + (i - 1));
                    });

                if (todoFilter.Status.Length == 1)
                {
                    wheres.Add("Status = @Status0");
                }
                else
                {
                    wheres.Add("Status IN(" + wh + ")");

                }
            }

            // Both bounds are needed; if only one is set, no due-date condition is added. The
            // range includes both ends.
            if (todoFilter.DueStartDateTime != null && todoFilter.DueEndDateTime != null)
            {
                prms.Add(DataSource.CreateParameter("@DueDateStart", todoFilter.DueStartDateTime));
                prms.Add(DataSource.CreateParameter("@DueDateEnd", todoFilter.DueEndDateTime));
                wheres.Add("DueDate >= @DueDateStart and DueDate <= @DueDateEnd ");
            }

            // As with the due date, both creation bounds must be set, and the range includes both
            // ends.
            if (todoFilter.CreationStartDateTime != null && todoFilter.CreationEndDateTime != null)
            {
                prms.Add(DataSource.CreateParameter("@CreationDateStart", todoFilter.CreationStartDateTime));
                prms.Add(DataSource.CreateParameter("@CreationDateEnd", todoFilter.CreationEndDateTime));
                wheres.Add("CreationDate >= @CreationDateStart and CreationDate <= @CreationDateEnd ");
            }

            var sqlSB = new StringBuilder(sqlValue);

            // Every condition in wheres adds at least one parameter and every parameter belongs to
            // a condition, so this test is the same as wheres having any entries.
            if (prms.Count > 0)
            {
                sqlSB.AppendLine("WHERE");
            }

            for (int i = 0; i < wheres.Count; i++)
            {
                sqlSB.Append(wheres[i]);
                if (wheres.Count > 1)
                {
                    if (i < wheres.Count - 1)
                    {
                        sqlSB.AppendLine(" AND ");
                    }
                    else
                    {
                        sqlSB.AppendLine();
                    }
                }
                else
                {
                    sqlSB.AppendLine(String.Empty);
                }
            }

            var dataSet = DataSource.GetData(sqlSB.ToString(), prms.ToArray());

            if (dataSet == null)
            {
                return null;
            }

            var results = new List<TodoEntity>();

            foreach (DataRow row in dataSet.Rows)
            {
                TodoEntity todo = new TodoEntity();

                todo.FromDataRow(row);

                results.Add(todo);
            }

            return results;
        }

        /// <inheritdoc />
        public override void SaveTodo(TodoEntity todo)
        {
            // A null to-do is ignored without writing anything.
            if (todo == null)
            {
                return;
            }

            // An existing ID leads to the update branch and a new ID to the insert branch, so
            // saving the same entity twice updates rather than duplicates it.
            if (!this.TodoExists(todo.ID))
            {
                // UserInfoID comes from SecurityManager, not from the to-do, so the stored owner
                // is the current user. SecurityGroup is always null. A missing ClosedDate or
                // AssignedToUserID is written as DBNull. ModifiedDate is the current UTC time, and
                // the created and modified user names are filled with the same current names.
                IDbDataParameter[] prmsInsert =
                {
                    DataSource.CreateParameter("@ID", DataSource.GetGuidValue(todo.ID)),
                    DataSource.CreateParameter("@ConnectionID", DataSource.GetGuidValue(todo.ConnectionID)),
                    DataSource.CreateParameter("@DueDate", todo.DueDate),
                    DataSource.CreateParameter("@Name", todo.Name),
                    DataSource.CreateParameter("@Priority", todo.Priority),
                    DataSource.CreateParameter("@Data", todo.Data),
                    DataSource.CreateParameter("@UserInfoID", DataSource.GetGuidValue(SecurityManager.UserInfoID)),
                    DataSource.CreateParameter("@SecurityGroup", null),
                    DataSource.CreateParameter("@ClosedDate", todo.ClosedDate ?? Convert.DBNull),
                    DataSource.CreateParameter("@IsPrivate", todo.IsPrivate),
                    DataSource.CreateParameter("@CustomField1", todo.CustomField1),
                    DataSource.CreateParameter("@CustomField2", todo.CustomField2),
                    DataSource.CreateParameter("@CustomField3", todo.CustomField3),
                    DataSource.CreateParameter("@Comment", todo.Comment),
                    DataSource.CreateParameter("@Status", todo.Status),
                    DataSource.CreateParameter("@AssignedToUserID", todo.AssignedToUserID == null ? Convert.DBNull : DataSource.GetGuidValue(todo.AssignedToUserID.Value)),
                    DataSource.CreateParameter("@CreationDate", todo.CreationDate),
                    DataSource.CreateParameter("@CreatedByUserName", ToDBString(SecurityManager.CurrentWindowsUserName, 0)),
					DataSource.CreateParameter("@CreatedByLoggedUserName", ToDBString(SecurityManager.CurrentLoggedUserName, 0)),
                    DataSource.CreateParameter("@ModifiedDate", DateTime.UtcNow),
                    DataSource.CreateParameter("@ModifiedUsername", ToDBString(SecurityManager.CurrentWindowsUserName, 0)),
					DataSource.CreateParameter("@ModifiedLoggedUserName", ToDBString(SecurityManager.CurrentLoggedUserName, 0)),
                };

                // Unlike DeleteTodos, this call passes no transaction.
                DataSource.ExecuteNonQuery(String.Format(INSERT_TODO, DataSource.SQLTablePrefix), prmsInsert);
            }
            else
            {
                // Follows the SET column order of UPDATE_TODO, with @ID last for the WHERE clause.
                // The owner is again replaced by the current user's UserInfoID on every save.
                IDbDataParameter[] prmsUpdate =
                {
                    DataSource.CreateParameter("@DueDate", todo.DueDate),
                    DataSource.CreateParameter("@Name", todo.Name),
                    DataSource.CreateParameter("@Priority", todo.Priority),
                    DataSource.CreateParameter("@Data", todo.Data),
                    DataSource.CreateParameter("@UserInfoID", DataSource.GetGuidValue(SecurityManager.UserInfoID)),
                    DataSource.CreateParameter("@SecurityGroup", null),
                    DataSource.CreateParameter("@ClosedDate", todo.ClosedDate ?? Convert.DBNull),
                    DataSource.CreateParameter("@IsPrivate", todo.IsPrivate),
                    DataSource.CreateParameter("@CustomField1", todo.CustomField1),
                    DataSource.CreateParameter("@CustomField2", todo.CustomField2),
                    DataSource.CreateParameter("@CustomField3", todo.CustomField3),
                    DataSource.CreateParameter("@Comment", todo.Comment),
                    DataSource.CreateParameter("@Status", todo.Status),
                    DataSource.CreateParameter("@AssignedToUserID", todo.AssignedToUserID == null ? Convert.DBNull : DataSource.GetGuidValue(todo.AssignedToUserID.Value)),
                    DataSource.CreateParameter("@ModifiedDate", DateTime.UtcNow),
                    DataSource.CreateParameter("@ModifiedUsername", ToDBString(SecurityManager.CurrentWindowsUserName, 0)),
                    DataSource.CreateParameter("@ModifiedLoggedUserName", ToDBString(SecurityManager.CurrentLoggedUserName, 0)),
                    DataSource.CreateParameter("@ID", DataSource.GetGuidValue(todo.ID)),
                };

                DataSource.ExecuteNonQuery(String.Format(UPDATE_TODO, DataSource.SQLTablePrefix), prmsUpdate);
            }
        }

        /// <inheritdoc />
        public override bool TodoExists(Guid id)
        {
            var param = new[]
            {
                DataSource.CreateParameter("@ID", DataSource.GetGuidValue(id))
            };

            // Any count above zero means the ID exists, so the result is true whether one row or
            // several share the ID.
            return DataSource.ExecuteScalar(String.Format(TODO_EXISTS, DataSource.SQLTablePrefix), param) > 0;
        }
    }
}
