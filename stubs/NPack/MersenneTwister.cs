// Stand-in for the NPack plug-in's MersenneTwister: MT19937 pseudo-random numbers, written from the
// published definition of the algorithm (Matsumoto & Nishimura, 1998).
using System;

namespace NPack
{
    public class MersenneTwister
    {
        const int N = 624;
        const int M = 397;
        const uint MATRIX_A = 0x9908b0dfU;
        const uint UPPER_MASK = 0x80000000U;
        const uint LOWER_MASK = 0x7fffffffU;

        readonly uint[] _mt = new uint[N];
        int _mti;

        /// <summary>
        /// Unseeded: the seed is taken from the clock.
        /// </summary>
        public MersenneTwister() : this((int)DateTime.UtcNow.Ticks)
        {
        }

        public MersenneTwister(int seed)
        {
            _mt[0] = (uint)seed;
            for (int i = 1; i < N; ++i)
                _mt[i] = 1812433253U * (_mt[i - 1] ^ (_mt[i - 1] >> 30)) + (uint)i;
            _mti = N;
        }

        /// <summary>
        /// A number in [0, maxValue); 0 when maxValue is 0 or 1.
        /// </summary>
        public int Next(int maxValue)
        {
            if (maxValue < 0)
                throw new ArgumentOutOfRangeException("maxValue");
            return (int)(nextUInt32() * (1.0 / 4294967296.0) * maxValue);
        }

        uint nextUInt32()
        {
            if (_mti >= N)
            {
                for (int k = 0; k < N; ++k)
                {
                    uint y = (_mt[k] & UPPER_MASK) | (_mt[(k + 1) % N] & LOWER_MASK);
                    _mt[k] = _mt[(k + M) % N] ^ (y >> 1) ^ ((y & 1U) != 0 ? MATRIX_A : 0U);
                }
                _mti = 0;
            }
            uint t = _mt[_mti++];
            t ^= t >> 11;
            t ^= (t << 7) & 0x9d2c5680U;
            t ^= (t << 15) & 0xefc60000U;
            t ^= t >> 18;
            return t;
        }
    }
}
