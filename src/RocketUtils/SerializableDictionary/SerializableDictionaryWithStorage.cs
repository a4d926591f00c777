using System;

namespace RocketUtils.SerializableDictionary
{
    /// <summary>
    /// SerializableDictionary whose values Unity keeps through a Storage holder type.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue, TValueStorage> : SerializableDictionary<TKey, TValue>
        where TValueStorage : SerializableDictionary.Storage<TValue>
    {
    }
}
