namespace Daldevel.Hub.Interoperability.Common
{
    public class DeleteInfoEntity : BaseResultEntity
    {
    }
}
