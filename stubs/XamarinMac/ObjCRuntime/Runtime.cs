// Stand-in for Xamarin.Mac's ObjCRuntime.Runtime: finds an object again from its handle. Handles
// are numbers given out on first use; the table keeps the object until it is disposed, as the native
// side keeps an object until it is released.
using System;
using System.Collections.Generic;
using System.Threading;
using Foundation;

namespace ObjCRuntime
{
    public static class Runtime
    {
        private static readonly Dictionary<IntPtr, NSObject> objects = new Dictionary<IntPtr, NSObject>();

        private static long lastHandle;

        public static NSObject GetNSObject(IntPtr ptr)
        {
            lock (objects)
            {
                NSObject obj;
                return objects.TryGetValue(ptr, out obj) ? obj : null;
            }
        }

        public static T GetNSObject<T>(IntPtr ptr) where T : NSObject
        {
            return GetNSObject(ptr) as T;
        }

        internal static IntPtr NewHandle()
        {
            return new IntPtr(Interlocked.Increment(ref lastHandle));
        }

        internal static void Register(NSObject obj)
        {
            lock (objects)
            {
                objects[obj.Handle] = obj;
            }
        }

        internal static void Unregister(IntPtr ptr)
        {
            lock (objects)
            {
                objects.Remove(ptr);
            }
        }
    }
}
