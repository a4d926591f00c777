using System.Collections;

namespace RocketCoroutine
{
    public static class CoroutineExtensions
    {
        /// <summary>
        /// Runs the routine on the CoroutineController.
        /// </summary>
        public static void StartCoroutine(this IEnumerator routine)
        {
            CoroutineController.StartCoroutine(routine);
        }
    }
}
