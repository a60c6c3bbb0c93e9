// Stand-in for UnityEngine.Random (Unity 4 API): random numbers from System.Random, which seed restarts.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		/// <summary>
		/// Write-only in this stub; Unity 4 also lets seed be read back.
		/// </summary>
		public static int seed { set { rng = new System.Random(value); } }

		public static float value => rng.Next(0x1000001) / (float)0x1000000;
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
		public static Quaternion rotation
		{
			get
			{
				float u = value, v = value * 2f * MathF.PI, w = value * 2f * MathF.PI, a = MathF.Sqrt(1f - u), b = MathF.Sqrt(u);
				return new Quaternion(a * MathF.Sin(v), a * MathF.Cos(v), b * MathF.Sin(w), b * MathF.Cos(w));
			}
		}
	}
}
