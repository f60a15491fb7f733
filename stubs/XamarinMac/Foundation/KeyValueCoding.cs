// Part of the stand-in for Xamarin.Mac: what the Objective-C runtime does with [Export]ed members.
// Keys and selectors are found on [Export]/[Outlet]/[Action] members of any visibility; a key path
// continues through plain .NET objects by property name. Values cross as NSObject: strings as
// NSString, numbers, booleans and enums as NSNumber.
using System;
using System.Linq;
using System.Reflection;

namespace Foundation
{
    internal static class KeyValueCoding
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static PropertyInfo FindProperty(Type type, string key)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperties(Members).FirstOrDefault(p => SelectorOf(p, p.Name) == key);
                if (property != null)
                {
                    return property;
                }
            }
            return null;
        }

        public static MethodInfo FindMethod(Type type, string selector)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var method = t.GetMethods(Members).FirstOrDefault(m => SelectorOf(m, null) == selector);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        public static object GetValue(object target, string keyPath)
        {
            foreach (var key in keyPath.Split('.'))
            {
                if (target == null)
                {
                    return null;
                }
                target = PropertyOf(target, key).GetValue(target);
            }
            return target;
        }

        public static void SetValue(object target, string keyPath, NSObject value)
        {
            var dot = keyPath.LastIndexOf('.');
            if (dot >= 0)
            {
                target = GetValue(target, keyPath.Substring(0, dot));
                keyPath = keyPath.Substring(dot + 1);
            }
            var property = PropertyOf(target, keyPath);
            property.SetValue(target, FromNSObject(value, property.PropertyType));
        }

        /// <summary>
        /// Sends a message: calls the method exported under the selector, the arguments converted to
        /// its parameters (a missing trailing argument, such as an action's sender, is passed as null).
        /// </summary>
        public static object Send(object target, string selector, params object[] arguments)
        {
            var method = FindMethod(target.GetType(), selector);
            if (method == null)
            {
                throw new InvalidOperationException(string.Format("{0} does not respond to {1}", target.GetType().Name, selector));
            }
            var parameters = method.GetParameters();
            var values = new object[parameters.Length];
            for (var i = 0; i < parameters.Length && i < arguments.Length; i++)
            {
                var type = parameters[i].ParameterType;
                values[i] = arguments[i] == null || type.IsInstanceOfType(arguments[i]) ? arguments[i] : Convert.ChangeType(arguments[i], type);
            }
            try
            {
                return method.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static NSObject ToNSObject(object value)
        {
            if (value == null || value is NSObject)
            {
                return (NSObject)value;
            }
            if (value is string)
            {
                return new NSString((string)value);
            }
            if (value is Enum)
            {
                return new NSNumber(Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType())));
            }
            if (value is bool || value.GetType().IsPrimitive || value is decimal)
            {
                return new NSNumber(value);
            }
            throw new ArgumentException(value.GetType().Name + " has no Objective-C form");
        }

        public static object FromNSObject(NSObject value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(string))
            {
                return value.ToString();
            }
            var number = value as NSNumber;
            if (number != null)
            {
                var underlying = Nullable.GetUnderlyingType(type) ?? type;
                return underlying.IsEnum ? Enum.ToObject(underlying, number.Value) : Convert.ChangeType(number.Value, underlying);
            }
            throw new ArgumentException(value.GetType().Name + " cannot be stored as " + type.Name);
        }

        private static PropertyInfo PropertyOf(object target, string key)
        {
            var property = target is NSObject ? FindProperty(target.GetType(), key) : target.GetType().GetProperty(key);
            if (property == null)
            {
                throw new InvalidOperationException(string.Format("{0} is not key value coding-compliant for the key {1}", target.GetType().Name, key));
            }
            return property;
        }

        private static string SelectorOf(MemberInfo member, string outletName)
        {
            var export = member.GetCustomAttribute<ExportAttribute>();
            if (export == null)
            {
                return null;
            }
            return export.Selector ?? (export is OutletAttribute ? outletName : null);
        }
    }
}
