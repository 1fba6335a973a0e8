// Stands in for UnityEngine.RectOffset (a layout group's padding).
namespace UnityEngine
{
	[System.Serializable]
	public class RectOffset
	{
		public int left;
		public int right;
	}
}
