// Stand-in for UnityEngine.Random: float ranges include max, int ranges exclude it.
namespace UnityEngine
{
	public static class Random
	{
		/// <summary>
		/// Unlike Unity, nothing like InitState seeds this generator, so runs can't be repeated.
		/// </summary>
		static readonly System.Random s_Random = new System.Random();
		const int k_Steps = 1 << 24;

		public static float value => s_Random.Next(k_Steps + 1) / (float)k_Steps;

		public static float Range(float min, float max) => min + (max - min) * value;

		public static int Range(int min, int max)
		{
			if (min < max)
				return s_Random.Next(min, max);
			return max < min ? min - s_Random.Next(min - max) : min;
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 l_P;
				do
					l_P = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				while (l_P.sqrMagnitude > 1f);
				return l_P;
			}
		}
	}
}
