// Stands in for UnityEngine.ScriptableObject and UnityEngine.TextAsset.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		/// <summary>
		/// Sends no Awake or OnEnable, unlike Unity.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject => (T)System.Activator.CreateInstance(typeof(T), true);
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
