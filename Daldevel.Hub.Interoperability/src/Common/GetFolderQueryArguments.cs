namespace Daldevel.Hub.Interoperability.Common
{
    public class GetFolderQueryArguments : QueryArguments
    {
    }
}
