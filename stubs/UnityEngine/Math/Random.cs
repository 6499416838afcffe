// Stand-in for UnityEngine.Random: a System.Random behind Unity's static API; setting seed restarts the sequence.
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		static int s_Seed = 0;
		static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_Rng = new System.Random(value);
			}
		}

		// Uniform in [0, 1], both ends included.
		public static float value { get { return (float)(s_Rng.Next() / (double)(int.MaxValue - 1)); } }

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// max is exclusive; equal bounds return min; reversed bounds give (max, min].
		public static int Range(int min, int max)
		{
			if (max > min)
			{
				return min + s_Rng.Next(max - min);
			}
			if (max < min)
			{
				return min - s_Rng.Next(min - max);
			}
			return min;
		}
	}
}
