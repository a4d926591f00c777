// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System;

namespace UnityEngine
{
    // Xorshift128 generator, seeded by InitState (the host may seed it for repeatable runs).
    public static class Random
    {
        private static uint _x, _y, _z, _w;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            var s = (uint)seed;
            _x = s;
            _y = s * 1812433253u + 1u;
            _z = _y * 1812433253u + 1u;
            _w = _z * 1812433253u + 1u;
            if ((_x | _y | _z | _w) == 0)
            {
                _w = 1u;
            }
        }

        private static uint Next()
        {
            var t = _x ^ (_x << 11);
            _x = _y;
            _y = _z;
            _z = _w;
            _w = _w ^ (_w >> 19) ^ t ^ (t >> 8);
            return _w;
        }

        // Uniform in [0, 1], both ends included.
        public static float value => (Next() & 0x7FFFFF) / (float)0x7FFFFF;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return minInclusive + (int)(Next() % (uint)((long)maxExclusive - minInclusive));
        }

    }
}
