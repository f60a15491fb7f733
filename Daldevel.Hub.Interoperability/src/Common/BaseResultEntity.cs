namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// The outcome every Hub response carries beside its data.
    /// </summary>
    public class BaseResultEntity
    {
        public SaveResult Result { get; set; }

        public string ErrorMessage { get; set; }

        public string DetailedErrorMessage { get; set; }
    }
}
