namespace Daldevel.Hub.Interoperability.Common
{
    public enum AssetRepositoryType
    {
        Default,
        Personal
    }
}
