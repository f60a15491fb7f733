using System;
using System.Collections.Generic;
using System.Data;
using Daldevel.RemoteDesktopManager.Business.Entities;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The to-dos of a data source.
    /// </summary>
    public abstract class TodoSubDataSource
    {
        /// <summary>
        /// The data source that created this sub data source.
        /// </summary>
        public object Parent { get; set; }

        public abstract bool IsSupported { get; }

        /// <summary>
        /// Deletes the to-dos of the connection, inside the transaction when one is given.
        /// </summary>
        public abstract void DeleteTodos(Connection connection, IDbTransaction transaction);

        public abstract List<TodoEntity> GetTodo(TodoFilter todoFilter);

        /// <summary>
        /// Inserts the to-do, or updates it when its ID is already stored.
        /// </summary>
        public abstract void SaveTodo(TodoEntity todo);

        public abstract bool TodoExists(Guid id);

        /// <summary>
        /// The value to store for a text column: DBNull for null, and the text cut to maxLength
        /// when maxLength is above 0.
        /// </summary>
        protected static object ToDBString(string value, int maxLength)
        {
            if (value == null)
            {
                return DBNull.Value;
            }

            return maxLength > 0 && value.Length > maxLength ? value.Substring(0, maxLength) : value;
        }
    }
}
