// Stand-in for Xamarin.Mac's Foundation.NSObject. An object's Handle finds it again
// (ObjCRuntime.Runtime.GetNSObject); key-value coding reads and writes the [Export]ed properties
// (Foundation.KeyValueCoding); key-value observing tells observers of a key path about changes
// announced with WillChangeValue/DidChangeValue, the new value under the "new" key; Bind keeps a
// property of this object following a key path of another object and, for controls, the other way
// round too. Nothing runs on another thread: InvokeOnMainThread runs the action at once.
using System;
using System.Collections.Generic;
using System.Linq;
using ObjCRuntime;

namespace Foundation
{
    public class NSObject : IDisposable
    {
        private readonly List<Observation> observations = new List<Observation>();

        private readonly List<Binding> bindings = new List<Binding>();

        private IntPtr handle;

        public NSObject()
        {
        }

        protected NSObject(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
            {
                this.handle = handle;
                Runtime.Register(this);
            }
        }

        /// <summary>
        /// The object's handle, given out on first use; Runtime.GetNSObject finds the object from it.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                if (this.handle == IntPtr.Zero && !this.IsDisposed)
                {
                    this.handle = Runtime.NewHandle();
                    Runtime.Register(this);
                }
                return this.handle;
            }
        }

        internal bool IsDisposed { get; private set; }

        public virtual void AwakeFromNib()
        {
        }

        public void InvokeOnMainThread(Action action)
        {
            action();
        }

        public virtual NSObject ValueForKey(NSString key)
        {
            return KeyValueCoding.ToNSObject(KeyValueCoding.GetValue(this, key));
        }

        public virtual void SetValueForKey(NSObject value, NSString key)
        {
            KeyValueCoding.SetValue(this, key, value);
        }

        public virtual void SetValueForKeyPath(NSObject value, NSString keyPath)
        {
            KeyValueCoding.SetValue(this, keyPath, value);
        }

        public virtual void AddObserver(NSObject observer, NSString keyPath, NSKeyValueObservingOptions options, IntPtr context)
        {
            var observation = new Observation { Observer = observer, KeyPath = keyPath, Context = context };
            this.observations.Add(observation);
            if ((options & NSKeyValueObservingOptions.Initial) != 0)
            {
                this.Notify(observation);
            }
        }

        public void RemoveObserver(NSObject observer, string keyPath, IntPtr context)
        {
            this.observations.RemoveAll(o => o.Observer == observer && o.KeyPath == keyPath && o.Context == context);
        }

        public virtual void ObserveValue(NSString keyPath, NSObject ofObject, NSDictionary change, IntPtr context)
        {
        }

        /// <summary>
        /// Announces a change of the key; old values are not kept, so this only pairs with DidChangeValue.
        /// </summary>
        public virtual void WillChangeValue(string forKey)
        {
        }

        /// <summary>
        /// Tells the observers of the key, and of every key path that goes through it, the new value.
        /// </summary>
        public virtual void DidChangeValue(string forKey)
        {
            foreach (var observation in this.observations.ToArray())
            {
                if (observation.KeyPath == forKey || observation.KeyPath.StartsWith(forKey + ".", StringComparison.Ordinal))
                {
                    this.Notify(observation);
                }
            }
        }

        /// <summary>
        /// Makes the binding of this object follow keyPath of observable, starting with its current value.
        /// </summary>
        public virtual void Bind(NSString binding, NSObject observable, string keyPath, NSDictionary options)
        {
            // A key path through other objects is observed on the last of them it reaches, so that
            // their own change notices come through.
            for (var dot = keyPath.IndexOf('.'); dot > 0; dot = keyPath.IndexOf('.'))
            {
                var inner = KeyValueCoding.GetValue(observable, keyPath.Substring(0, dot)) as NSObject;
                if (inner == null)
                {
                    break;
                }
                observable = inner;
                keyPath = keyPath.Substring(dot + 1);
            }
            var bound = new Binding { Target = this, Name = binding, Observable = observable, KeyPath = keyPath };
            this.bindings.Add(bound);
            observable.AddObserver(bound, new NSString(keyPath), NSKeyValueObservingOptions.Initial | NSKeyValueObservingOptions.New, IntPtr.Zero);
        }

        /// <summary>
        /// Receives the value of a bound key path; by default the binding's name is a key of this object.
        /// </summary>
        internal virtual void SetBindingValue(string binding, NSObject value)
        {
            KeyValueCoding.SetValue(this, binding, value);
        }

        /// <summary>
        /// Hands a value edited in this object back to every key path it is bound to, but for the
        /// content it only shows.
        /// </summary>
        internal void PushBindingValue(NSObject value)
        {
            foreach (var bound in this.bindings.Where(b => b.Name != "content").ToArray())
            {
                bound.Observable.SetValueForKeyPath(value, new NSString(bound.KeyPath));
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.IsDisposed)
            {
                return;
            }
            foreach (var bound in this.bindings)
            {
                bound.Observable.RemoveObserver(bound, bound.KeyPath, IntPtr.Zero);
            }
            this.bindings.Clear();
            this.observations.Clear();
            Runtime.Unregister(this.handle);
            this.handle = IntPtr.Zero;
            this.IsDisposed = true;
        }

        private void Notify(Observation observation)
        {
            var value = KeyValueCoding.ToNSObject(KeyValueCoding.GetValue(this, observation.KeyPath));
            var change = value == null ? new NSDictionary() : NSDictionary.FromObjectAndKey(value, new NSString("new"));
            observation.Observer.ObserveValue(new NSString(observation.KeyPath), this, change, observation.Context);
        }

        private sealed class Observation
        {
            public NSObject Observer;
            public string KeyPath;
            public IntPtr Context;
        }

        private sealed class Binding : NSObject
        {
            public NSObject Target;
            public string Name;
            public NSObject Observable;
            public string KeyPath;

            public override void ObserveValue(NSString keyPath, NSObject ofObject, NSDictionary change, IntPtr context)
            {
                this.Target.SetBindingValue(this.Name, change[new NSString("new")]);
            }
        }
    }
}
