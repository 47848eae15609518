using System.Collections;
using System.Reflection;

namespace Rendanix.Service;

/// <summary>
/// Helpers that the clients call on objects and types.
/// </summary>
public static class ObjectExtensions
{
    /// <summary>
    /// True when the value is not null and, for a string or a collection, not empty.
    /// </summary>
    public static bool HasVal(this object value)
    {
        return value switch
        {
            null => false,
            IEnumerable items => items.GetEnumerator().MoveNext(),
            _ => true,
        };
    }

    /// <summary>
    /// The object's public instance properties by name.
    /// </summary>
    public static IDictionary<string, object> ToDictionary(this object value)
    {
        return value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.GetIndexParameters().Length == 0)
            .ToDictionary(p => p.Name, p => p.GetValue(value));
    }

    /// <summary>
    /// True when the type can be assigned to T.
    /// </summary>
    public static bool Implemented<T>(this Type type)
    {
        return typeof(T).IsAssignableFrom(type);
    }
}
