// Stands in for UnityEngine's Renderer, SpriteRenderer and SkinnedMeshRenderer: nothing is drawn; bounds come from the transform.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;

		// Each renderer gets its own blank material on first use, as Unity instantiates one per renderer.
		[System.NonSerialized]
		Material m_Material;

		public Material material
		{
			get { return m_Material ??= new Material(); }
			set { m_Material = value; }
		}

		// No mesh: a unit cube scaled with the object.
		public Bounds bounds
		{
			get { return new Bounds(transform.position, transform.lossyScale); }
		}

		// Visible when its centre projects inside the screen, in front of the main camera.
		public bool isVisible
		{
			get
			{
				Camera l_Camera = Camera.main;
				if (!enabled || !gameObject.activeInHierarchy || l_Camera == null)
				{
					return false;
				}
				Vector3 l_Point = l_Camera.WorldToScreenPoint(transform.position);
				return l_Point.z > 0f && l_Point.x >= 0f && l_Point.x <= Screen.width && l_Point.y >= 0f && l_Point.y <= Screen.height;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones;
		public Transform rootBone;
	}
}
