// Stand-in for Xamarin.Mac's ObjCRuntime.Selector: the name of a message, matched against
// [Export]/[Action] selectors when it is sent.
namespace ObjCRuntime
{
    public class Selector
    {
        public Selector(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }
}
