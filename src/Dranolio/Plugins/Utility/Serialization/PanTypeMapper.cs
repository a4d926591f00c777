using System;
using System.Collections.Generic;

namespace Dranolio.Plugins.Utility.Serialization
{
    /// <summary>
    /// Finds the mapper class for a pair of types among the ObjectMapper subclasses of the game's code.
    /// Where two map the same pair, the HR variation's mapper serves.
    /// </summary>
    public static class PanTypeMapper
    {
        private static readonly Dictionary<Type, object> _mappers = new Dictionary<Type, object>();

        public static ObjectMapper<TSource, TDestination> GetMapper<TSource, TDestination>()
        {
            var mapperType = typeof(ObjectMapper<TSource, TDestination>);
            if (!_mappers.TryGetValue(mapperType, out var mapper))
            {
                mapper = Activator.CreateInstance(FindMapperType(mapperType));
                _mappers[mapperType] = mapper;
            }

            return (ObjectMapper<TSource, TDestination>)mapper;
        }

        private static Type FindMapperType(Type mapperType)
        {
            Type found = null;
            foreach (var type in mapperType.Assembly.GetTypes())
            {
                if (type.IsAbstract || type.IsGenericTypeDefinition || !mapperType.IsAssignableFrom(type))
                {
                    continue;
                }

                if (found == null || IsHR(type) && !IsHR(found) ||
                    IsHR(type) == IsHR(found) && string.CompareOrdinal(type.FullName, found.FullName) < 0)
                {
                    found = type;
                }
            }

            if (found == null)
            {
                throw new InvalidOperationException($"No mapper from {mapperType.GetGenericArguments()[0]} to " +
                                                    $"{mapperType.GetGenericArguments()[1]}");
            }

            return found;
        }

        private static bool IsHR(Type type)
        {
            return type.Name.EndsWith("HR", StringComparison.Ordinal) ||
                   (type.Namespace ?? "").Contains(".HR", StringComparison.Ordinal);
        }
    }
}
