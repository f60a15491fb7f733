// Stand-in for Xamarin.Mac's Foundation.NSDictionary: an immutable map of keys to objects.
using System.Collections.Generic;

namespace Foundation
{
    public class NSDictionary : NSObject
    {
        private readonly Dictionary<NSObject, NSObject> items = new Dictionary<NSObject, NSObject>();

        public NSDictionary()
        {
        }

        /// <summary>
        /// The object under the key, or null when there is none.
        /// </summary>
        public NSObject this[NSObject key]
        {
            get
            {
                NSObject value;
                return this.items.TryGetValue(key, out value) ? value : null;
            }
        }

        public static NSDictionary FromObjectAndKey(NSObject obj, NSObject key)
        {
            var dictionary = new NSDictionary();
            dictionary.items[key] = obj;
            return dictionary;
        }
    }
}
