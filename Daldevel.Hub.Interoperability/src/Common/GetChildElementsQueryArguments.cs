namespace Daldevel.Hub.Interoperability.Common
{
    public class GetChildElementsQueryArguments : QueryArguments
    {
    }
}
