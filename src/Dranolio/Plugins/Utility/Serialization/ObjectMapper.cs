namespace Dranolio.Plugins.Utility.Serialization
{
    /// <summary>
    /// Maps a TSource to a TDestination; PanTypeMapper finds the subclasses.
    /// </summary>
    public abstract class ObjectMapper<TSource, TDestination>
    {
        public abstract TDestination Map(TSource source);
    }
}
