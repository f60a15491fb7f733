namespace Daldevel.Hub.Interoperability.Common
{
    public class InfoMultipleDataEntity<T> : BaseResultEntity
    {
        public T[] Data { get; set; }
    }
}
