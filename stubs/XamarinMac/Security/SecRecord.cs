// Stand-in for Xamarin.Mac's Security.SecRecord: a keychain query, here only by kind of item.
namespace Security
{
    public class SecRecord
    {
        public SecRecord(SecKind secKind)
        {
            this.Kind = secKind;
        }

        internal SecKind Kind { get; }
    }
}
