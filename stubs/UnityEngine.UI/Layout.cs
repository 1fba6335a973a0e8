// Stands in for UnityEngine.UI's layout components: their settings only, no layout is computed.
namespace UnityEngine.UI
{
	public abstract class LayoutGroup : MonoBehaviour
	{
		public RectOffset padding = new RectOffset();
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class LayoutElement : MonoBehaviour
	{
		public float minWidth = -1f;
	}
}
