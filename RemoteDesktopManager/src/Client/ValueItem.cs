using Foundation;

namespace Client
{
    /// <summary>
    /// One choice of a pop-up: the value it stands for and its title.
    /// </summary>
    [Register("ValueItem")]
    public class ValueItem : NSObject
    {
        public ValueItem(int value, string title)
        {
            this.Value = value;
            this.Title = title;
        }

        [Export("Value")]
        public int Value { get; }

        [Export("Title")]
        public string Title { get; }
    }
}
