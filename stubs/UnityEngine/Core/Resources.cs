// Stands in for UnityEngine.Resources: assets from Resources/<path>.json beside the program, blank placeholders for the rest.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

		internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				return ((GameObject)Load(path, typeof(GameObject))).GetComponent(systemTypeInstance);
			}
			if (!s_Cache.TryGetValue((path, systemTypeInstance), out Object l_Asset))
			{
				string l_File = Path.Combine(Folder, path + ".json");
				string l_Name = Path.GetFileName(path);
				bool l_Found = File.Exists(l_File);
				if (systemTypeInstance == typeof(TextAsset))
				{
					l_Asset = new TextAsset { text = l_Found ? File.ReadAllText(l_File) : "" };
				}
				else if (systemTypeInstance == typeof(GameObject))
				{
					l_Asset = l_Found ? Loader.Prefab(l_File) : new GameObject(l_Name, true);
				}
				else
				{
					l_Asset = l_Found ? Loader.Asset(l_File, systemTypeInstance) : (Object)Loader.Blank(systemTypeInstance, l_Name, null, 0);
				}
				if (l_Asset is not null)
				{
					l_Asset.name ??= l_Name;
				}
				s_Cache[(path, systemTypeInstance)] = l_Asset;
			}
			return l_Asset;
		}

		/// <summary>
		/// Does nothing here, so the cached asset stays, whereas Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

		/// <summary>
		/// Returns only scene objects, inactive ones included, whereas Unity's also returns loaded
		/// assets such as prefabs.
		/// </summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => Player.Find<T>(true);
	}
}
