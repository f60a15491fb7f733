using Foundation;

namespace Client
{
    public static class ObjectHelper
    {
        public static NSDictionary NSDictionaryEmpty
        {
            get { return new NSDictionary(); }
        }
    }
}
