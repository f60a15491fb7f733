using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Conditions for finding to-dos. Unset conditions are not applied; a date range applies only
    /// when both of its bounds are set.
    /// </summary>
    public class TodoFilter
    {
        public Guid? TodoID { get; set; }

        public Guid? ConnectionID { get; set; }

        public Guid[] UserInfoID { get; set; }

        public int[] Status { get; set; }

        public DateTime? DueStartDateTime { get; set; }

        public DateTime? DueEndDateTime { get; set; }

        public DateTime? CreationStartDateTime { get; set; }

        public DateTime? CreationEndDateTime { get; set; }
    }
}
