using System;
using System.Globalization;
using System.Linq;

namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// Base of the query arguments of a route: every public property that is set becomes one
    /// camel-case name=value pair.
    /// </summary>
    public abstract class QueryArguments
    {
        public static string ToQueryString(QueryArguments args)
        {
            if (args == null)
            {
                return string.Empty;
            }

            var pairs = args.GetType().GetProperties()
                .Select(property => new { property.Name, Value = property.GetValue(args) })
                .Where(pair => pair.Value != null)
                .Select(pair => string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}{1}={2}",
                    char.ToLowerInvariant(pair.Name[0]),
                    pair.Name.Substring(1),
                    Uri.EscapeDataString(pair.Value is bool ? pair.Value.ToString().ToLowerInvariant() : Convert.ToString(pair.Value, CultureInfo.InvariantCulture))))
                .ToArray();

            return pairs.Length == 0 ? string.Empty : "?" + string.Join("&", pairs);
        }
    }
}
