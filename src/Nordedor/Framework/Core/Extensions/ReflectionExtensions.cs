using System;

namespace Nordedor.Framework.Core.Extensions
{
    public static class ReflectionExtensions
    {
        /// <summary>
        /// True for types stored as one converter string: primitives, enums, string, decimal,
        /// DateTime, DateTimeOffset, TimeSpan, Guid, and nullable forms of these.
        /// </summary>
        public static bool IsSimpleType(this Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                type = underlying;
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                   || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan)
                   || type == typeof(Guid);
        }
    }
}
