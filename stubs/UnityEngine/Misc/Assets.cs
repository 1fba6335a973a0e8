// Stands in for UnityEngine's art assets (Material, Texture, Sprite): blank, a Material keeps the properties set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
		public Bounds bounds;
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public Color GetColor(string name)
		{
			return m_Properties.TryGetValue(name, out object l_Value) ? (Color)l_Value : default(Color);
		}

		public void SetColor(string name, Color value)
		{
			m_Properties[name] = value;
		}

		public float GetFloat(string name)
		{
			return m_Properties.TryGetValue(name, out object l_Value) ? (float)l_Value : 0f;
		}

		public void SetFloat(string name, float value)
		{
			m_Properties[name] = value;
		}

		public void SetTexture(string name, Texture value)
		{
			m_Properties[name] = value;
		}
	}
}
