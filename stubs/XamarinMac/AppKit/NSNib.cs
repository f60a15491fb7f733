// Stand-in for Xamarin.Mac's AppKit.NSNib: loads "<name>.xib" from the bundle's resources, in the
// plain Interface Builder form. Each element becomes an object: its customClass is the [Register]
// name of a class (or a stand-in class name), else the element names the AppKit class
// (textField: NSTextField; customView: NSView; customObject: NSObject). A class with an
// initWithCoder: constructor is made with it, as unarchiving does. Views get their frame, hidden
// state, identifier and subviews; controls their cell's title and enabled state. Then the
// connections: outlets are set, actions give controls their target and selector, bindings are
// made. Last, every object and the owner ("File's Owner", id -2) are sent AwakeFromNib.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSNib : NSObject
    {
        private readonly string path;

        public NSNib(string nibNamed, NSBundle bundle)
        {
            this.path = (bundle ?? NSBundle.MainBundle).PathForResource(nibNamed, "xib");
            if (this.path == null)
            {
                throw new ArgumentException("Could not load the nib " + nibNamed);
            }
        }

        public bool InstantiateNibWithOwnerAndTopLevelObjects(NSObject owner, out NSArray topLevelObjects)
        {
            var document = XDocument.Load(this.path);
            var objects = new Dictionary<string, NSObject> { { "-1", null }, { "-2", owner }, { "-3", NSApplication.SharedApplication } };
            var created = new List<NSObject>();
            var topLevel = document.Root.Element("objects").Elements().Select(e => Create(e, objects, created)).Where(o => o != null).ToArray();
            foreach (var connection in document.Descendants("connections").SelectMany(c => c.Elements()))
            {
                Connect(connection, objects[(string)connection.Parent.Parent.Attribute("id")], objects);
            }
            foreach (var obj in created)
            {
                obj.AwakeFromNib();
            }
            owner?.AwakeFromNib();
            topLevelObjects = NSArray.FromNSObjects(topLevel);
            return true;
        }

        private static NSObject Create(XElement element, Dictionary<string, NSObject> objects, List<NSObject> created)
        {
            var id = (string)element.Attribute("id");
            if (objects.ContainsKey(id))
            {
                return null;
            }
            var type = ClassOf(element);
            var coderConstructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(NSCoder) }, null);
            var obj = (NSObject)(coderConstructor != null ? coderConstructor.Invoke(new object[] { new NSCoder() }) : Activator.CreateInstance(type, true));
            objects[id] = obj;
            created.Add(obj);

            var view = obj as NSView;
            if (view != null)
            {
                var frame = element.Elements("rect").FirstOrDefault(r => (string)r.Attribute("key") == "frame");
                if (frame != null)
                {
                    view.Frame = new CGRect(Number(frame, "x"), Number(frame, "y"), Number(frame, "width"), Number(frame, "height"));
                }
                view.Hidden = (string)element.Attribute("hidden") == "YES";
                view.Identifier = (string)element.Attribute("identifier");
                foreach (var child in element.Elements("subviews").Elements())
                {
                    view.AddSubview((NSView)Create(child, objects, created));
                }
            }

            var control = obj as NSControl;
            var cell = element.Elements().FirstOrDefault(e => (string)e.Attribute("key") == "cell");
            if (control != null && cell != null)
            {
                var title = (string)cell.Attribute("title");
                if (title != null && control is NSButton)
                {
                    ((NSButton)control).Title = title;
                }
                else if (title != null)
                {
                    control.StringValue = title;
                }
                control.Enabled = (string)cell.Attribute("enabled") != "NO";
            }
            return obj;
        }

        private static void Connect(XElement connection, NSObject source, Dictionary<string, NSObject> objects)
        {
            switch (connection.Name.LocalName)
            {
                case "outlet":
                    KeyValueCoding.SetValue(source, (string)connection.Attribute("property"), objects[(string)connection.Attribute("destination")]);
                    break;
                case "action":
                    ((NSControl)source).Target = objects[(string)connection.Attribute("target")];
                    ((NSControl)source).Action = new Selector((string)connection.Attribute("selector"));
                    break;
                case "binding":
                    source.Bind(new NSString((string)connection.Attribute("name")), objects[(string)connection.Attribute("destination")], (string)connection.Attribute("keyPath"), new NSDictionary());
                    break;
            }
        }

        private static Type ClassOf(XElement element)
        {
            var tag = element.Name.LocalName;
            var standard = tag == "customView" ? typeof(NSView)
                : tag == "customObject" ? typeof(NSObject)
                : typeof(NSObject).Assembly.GetType("AppKit.NS" + char.ToUpperInvariant(tag[0]) + tag.Substring(1));
            if (standard == null)
            {
                throw new NotSupportedException("Unknown nib element " + tag);
            }
            var customClass = (string)element.Attribute("customClass");
            if (customClass == null)
            {
                return standard;
            }
            var registered = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == typeof(NSObject).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(NSObject).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name == customClass || (t.Assembly == typeof(NSObject).Assembly && t.Name == customClass));
            if (registered == null)
            {
                Console.Error.WriteLine("Unknown class {0} in the nib, using {1}", customClass, standard.Name);
            }
            return registered ?? standard;
        }

        private static double Number(XElement element, string attribute)
        {
            return double.Parse((string)element.Attribute(attribute), CultureInfo.InvariantCulture);
        }
    }
}
