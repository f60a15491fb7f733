using System;
using System.Data;

namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    /// <summary>
    /// A to-do attached to a connection.
    /// </summary>
    public class TodoEntity
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public Guid ConnectionID { get; set; }

        public DateTime? DueDate { get; set; }

        public string Name { get; set; }

        public int Priority { get; set; }

        public string Data { get; set; }

        public DateTime? ClosedDate { get; set; }

        public bool IsPrivate { get; set; }

        public string CustomField1 { get; set; }

        public string CustomField2 { get; set; }

        public string CustomField3 { get; set; }

        public string Comment { get; set; }

        public int Status { get; set; }

        public Guid? AssignedToUserID { get; set; }

        public DateTime CreationDate { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Reads the entity from a row of the Todo table. GUID columns may come back as Guid or
        /// as their text, depending on the provider.
        /// </summary>
        public void FromDataRow(DataRow row)
        {
            this.ID = new Guid(row["ID"].ToString());
            this.ConnectionID = new Guid(row["ConnectionID"].ToString());
            this.DueDate = row.IsNull("DueDate") ? (DateTime?)null : Convert.ToDateTime(row["DueDate"]);
            this.Name = row["Name"] as string;
            this.Priority = Convert.ToInt32(row["Priority"]);
            this.Data = row["Data"] as string;
            this.ClosedDate = row.IsNull("ClosedDate") ? (DateTime?)null : Convert.ToDateTime(row["ClosedDate"]);
            this.IsPrivate = Convert.ToBoolean(row["IsPrivate"]);
            this.CustomField1 = row["CustomField1"] as string;
            this.CustomField2 = row["CustomField2"] as string;
            this.CustomField3 = row["CustomField3"] as string;
            this.Comment = row["Comment"] as string;
            this.Status = Convert.ToInt32(row["Status"]);
            this.AssignedToUserID = row.IsNull("AssignedToUserID") ? (Guid?)null : new Guid(row["AssignedToUserID"].ToString());
            this.CreationDate = Convert.ToDateTime(row["CreationDate"]);
        }
    }
}
