namespace Daldevel.RemoteDesktopManager.Business
{
    public class ConnectionGroupDetails
    {
        /// <summary>
        /// The group exists only as the group path of its entries; no group entry is stored.
        /// </summary>
        public bool IsVirtual { get; set; }

        /// <summary>
        /// The group is shared with other departments.
        /// </summary>
        public bool IsCrossDepartment { get; set; }
    }
}
