namespace Game.Scripts.Models
{
    /// <summary>
    /// One shared instance of T, created when first read.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance => _instance ??= new T();
    }
}
