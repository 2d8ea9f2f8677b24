/*
 * Stand-in for the Meisui.Random library's MersenneTwister, which RandomManager uses: an MT19937
 * generator with the members that RandomManager calls. Without a seed it seeds itself from the
 * clock.
 */
using System;

namespace Meisui.Random
{
	public class MersenneTwister
	{
		private const int N = 624;
		private const int M = 397;
		private const uint MatrixA = 0x9908b0dfU;
		private const uint UpperMask = 0x80000000U;
		private const uint LowerMask = 0x7fffffffU;

		private readonly uint[] mt = new uint[N];
		private int mti;

		public MersenneTwister() : this((uint)Environment.TickCount)
		{
		}

		public MersenneTwister(uint seed)
		{
			mt[0] = seed;
			for (mti = 1; mti < N; mti++)
			{
				mt[mti] = 1812433253U * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti;
			}
		}

		// The next number of [0, 0xffffffff].
		public uint genrand_Int32()
		{
			if (mti >= N)
			{
				for (int k = 0; k < N; k++)
				{
					uint y = (mt[k] & UpperMask) | (mt[(k + 1) % N] & LowerMask);
					mt[k] = mt[(k + M) % N] ^ (y >> 1) ^ ((y & 1) != 0 ? MatrixA : 0U);
				}
				mti = 0;
			}

			uint x = mt[mti++];
			x ^= x >> 11;
			x ^= (x << 7) & 0x9d2c5680U;
			x ^= (x << 15) & 0xefc60000U;
			x ^= x >> 18;
			return x;
		}
	}
}
