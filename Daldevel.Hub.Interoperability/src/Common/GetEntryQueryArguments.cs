namespace Daldevel.Hub.Interoperability.Common
{
    public class GetEntryQueryArguments : QueryArguments
    {
    }
}
