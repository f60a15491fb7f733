namespace Daldevel.Hub.Interoperability.Common
{
    public class InfoDataEntity<T> : SaveInfoEntity
    {
        public T Data { get; set; }
    }
}
