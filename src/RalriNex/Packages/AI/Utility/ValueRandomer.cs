/*
 * Picks one value from a serialized array by a chosen rule: fixed first entry, random, random but
 * different from the current one, or stepping forward or back with wraparound. Get applies the
 * rule once, on its first call when Type is not None, and then keeps returning that value.
 * SetIndex advances the choice again.
 */
using System;
using UnityEngine;

namespace RalriNex.Packages.AI.Utility
{
    [Serializable]
    public class ValueRandomer<T>
    {
        /// <summary>
        /// Starts true and is cleared on the first Get. Nothing in this class sets it back, so
        /// later calls to Get return the same value until SetIndex is called.
        /// </summary>
        private bool _changeIndex = true;
        public float ValueChangeInterval;
        public T[] Values;
        public ValueChangeType Type;


        private int _index;

        public enum ValueChangeType
        {
            None,
            Random,
            RandomExceptCurrent,
            Increase,
            Decrease
        }


        public T Get()
        {
            if (Type != ValueChangeType.None)
                if (_changeIndex)
                {
                    _changeIndex = false;
                    SetIndex();
                }

            // With Type None the index stays 0, so Values[0] is returned.
            return Values[_index];
        }

        public void SetIndex()
        {
            switch (Type)
            {
                case ValueChangeType.None:
                    _index = 0;
                    break;
                case ValueChangeType.Random:
                    _index = UnityEngine.Random.Range(0, Values.Length);
                    break;
                case ValueChangeType.RandomExceptCurrent:
                    _index = RandomExcept(_index);
                    break;
                case ValueChangeType.Increase:
                    // Wraps past the end: with 3 values index 2 moves to 0. A fresh instance
                    // returns Values[1] from its first Get.
                    _index = (_index + 1) % Values.Length;
                    break;
                case ValueChangeType.Decrease:
                    // Adding Length keeps the operand non-negative before the modulo: index 0 with
                    // 3 values moves to 2.
                    _index = (_index - 1 + Values.Length) % Values.Length;
                    break;
            }
        }

        /// <summary>
        /// Draws up to 100 times for an index other than index. With a single value every draw
        /// matches, so the last draw, which equals index, is returned.
        /// </summary>
        private int RandomExcept(int index)
        {
            var iterationCount = 0;
            var randomIndex = 0;
            while (iterationCount < 100)
            {
                randomIndex = UnityEngine.Random.Range(0, Values.Length);
                if (randomIndex != index)
                    return randomIndex;
                iterationCount++;
            }

            return randomIndex;
        }
    }
}
