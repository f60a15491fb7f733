// Stand-in for Xamarin.Mac's Foundation.NSArray: an immutable list of objects; FromIntPtrs finds
// the objects of the handles it is given.
using System;
using System.Linq;
using ObjCRuntime;

namespace Foundation
{
    public class NSArray : NSObject
    {
        private readonly NSObject[] items;

        public NSArray()
        {
            this.items = new NSObject[0];
        }

        protected NSArray(NSObject[] items)
        {
            this.items = items;
        }

        public static NSArray FromNSObjects(params NSObject[] items)
        {
            return new NSArray((NSObject[])items.Clone());
        }

        public static NSArray FromIntPtrs(IntPtr[] vals)
        {
            return new NSArray(vals.Select(Runtime.GetNSObject).ToArray());
        }

        public static T[] FromArray<T>(NSArray weakArray) where T : NSObject
        {
            return weakArray.items.Cast<T>().ToArray();
        }
    }
}
