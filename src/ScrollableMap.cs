/*
 * Lets the user drag a background map within computed bounds, with momentum after release. Awake
 * scales the map for the device and computes the clamp limits in a view 768 units high. It then
 * subscribes OnDrag to every input's drag event. A drag applies its delta directly; on frames
 * without one, Update reapplies the last delta, shrinking it by 5% each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollableMap : MonoBehaviour 
{
	public float m_LittleDeviceW = 1.5f;
	public float m_BigDeviceW = 1.0f;

	public Transform m_BG;
	public FingerInput[] m_Inputs;

	private Vector3 m_CurrentPos = Vector3.zero;
	private bool m_AlreadyMoved = false;
	private float m_MinW = 0;
	private float m_MaxW = 0;
	private float m_MinH = 0;
	private float m_MaxH = 0;
	private Vector3 m_CurrentDelta = Vector3.zero;
	
	private float m_ScaleMenu = 0;
	private bool m_MoveY = true;
	private bool m_MoveX = true;
		
	private void Awake()
	{
		float l_Scale = 0;
		if(ApplicationManager.isLittleDevice)
		{
			l_Scale = m_LittleDeviceW;
			m_BG.localScale = Vector3.one*l_Scale;
		}
		else
		{
			// The scale fits the map to the screen width. At 16:9 the width is 768 × 1.777 ≈ 1365
			// units, giving a scale of about 0.91. On big devices horizontal panning is disabled,
			// and vertical panning is too at exactly 4:3.
			int l_Width = (int)(768*((float)Screen.width/Screen.height));
			l_Scale = l_Width/1500.0f;
			m_BG.localScale = Vector3.one*l_Scale;
			
			m_MoveX = false;
			if((float)Screen.width/Screen.height == 4.0f/3.0f)
				m_MoveY = false;
		}
		
		m_ScaleMenu = Screen.height/768.0f;
		
		RectTransform l_Rect = m_BG.GetComponent<RectTransform>();
		float l_W = l_Rect.rect.width*l_Scale;
		float l_H = l_Rect.rect.height*l_Scale;
		
		float l_AspectRatio = (float)Screen.width/Screen.height;
		float l_NewWidth = 768*l_AspectRatio;
		
		// When the scaled map is wider than the view, m_MinW is positive and m_MaxW negative. For
		// example, a view of 1365 and a map of 2000 give 317.5 and -317.5. MoveMap treats m_MinW
		// as the upper limit and m_MaxW as the lower one.
		m_MinW = -(l_NewWidth/2) + l_W/2;
		m_MaxW = l_NewWidth/2 - l_W/2;

		float l_Height2 = 768;
		m_MinH = -(l_Height2/2) + l_H/2;
		m_MaxH = l_Height2/2 - l_H/2;
		
		foreach (FingerInput l_Input in m_Inputs)
		{
			l_Input.Drag_Evt += OnDrag;
		}
	}
	
	private void Update()
	{
		if (!m_AlreadyMoved)
		{
			m_CurrentDelta *= 0.95f;
			MoveMap(m_CurrentDelta);
		}
		// The flag is cleared every frame, so momentum drift starts only on frames where OnDrag
		// did not set it.
		m_AlreadyMoved = false;
	}
		
	public void OnDrag(PointerEventData i_Event)
	{
		m_AlreadyMoved = true;
		// Divides the pointer delta by Screen.height / 768, from pixels to the 768-high view's units.
		m_CurrentDelta = i_Event.delta/m_ScaleMenu;
		MoveMap(m_CurrentDelta);
	}
	
	private void MoveMap(Vector3 i_Delta)
	{
		if(m_MoveX)
		{
			// The position is built from the map's current position, so any axis left unmoved
			// keeps m_CurrentPos's earlier value.
			m_CurrentPos.x = m_BG.localPosition.x+i_Delta.x;
			
			if(m_CurrentPos.x > m_MinW) m_CurrentPos.x = m_MinW;
			else if(m_CurrentPos.x < m_MaxW) m_CurrentPos.x = m_MaxW;
		}
		
		if(m_MoveY)
		{
			m_CurrentPos.y = m_BG.localPosition.y+i_Delta.y;
			
			if(m_CurrentPos.y > m_MinH) m_CurrentPos.y = m_MinH;
			else if(m_CurrentPos.y < m_MaxH) m_CurrentPos.y = m_MaxH;
		}
		
		m_BG.localPosition = m_CurrentPos;
	}
}
