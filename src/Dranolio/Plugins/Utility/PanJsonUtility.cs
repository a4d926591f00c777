/*
 * Wraps JSON text under one property: ("items", "[1]") gives { "items": [1] }.
 */
namespace Dranolio.Plugins.Utility
{
    public static class PanJsonUtility
    {
        public static string WrapAsObject(string rootPropertyName, string value)
        {
            return "{ \"" + rootPropertyName + "\": " + value + " }";
        }
    }
}
