namespace Daldevel.Hub.Interoperability.Common
{
    public class CreateEntryQueryArguments : QueryArguments
    {
        public bool? IgnoreWarnings { get; set; }
    }
}
