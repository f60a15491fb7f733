// Stand-in for Xamarin.Mac's ObjCRuntime.Runtime: finds an object again from its handle. Handles
// are numbers given out on first use; the table holds the objects weakly, as the native side would
// not keep a released object.
using System;
using System.Collections.Generic;
using System.Threading;
using Foundation;

namespace ObjCRuntime
{
    public static class Runtime
    {
        private static readonly Dictionary<IntPtr, WeakReference> objects = new Dictionary<IntPtr, WeakReference>();

        private static long lastHandle;

        public static NSObject GetNSObject(IntPtr ptr)
        {
            lock (objects)
            {
                WeakReference reference;
                return objects.TryGetValue(ptr, out reference) ? (NSObject)reference.Target : null;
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
                objects[obj.Handle] = new WeakReference(obj);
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
