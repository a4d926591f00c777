namespace RocketUtils.SerializableDictionary
{
    /// <summary>
    /// Holder of Storage, the base of the value holders that SerializableDictionary's three-argument form takes.
    /// </summary>
    public static class SerializableDictionary
    {
        /// <summary>
        /// Wraps a value type Unity can't serialize directly (e.g. a list inside a list).
        /// </summary>
        public class Storage<T>
        {
        }
    }
}
