using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScrollRect_CenterItem : MonoBehaviour {
	public float m_Speed = 5.0f;
	
	private ScrollRect _scrollRect;    
	private List<Transform> _panels;	
	private Transform _content;			
	private Vector3 _finalPos;
	private bool _centerItem;
	private bool _beingDrag = false;
	private float _distEnd = 1.5f;
	private bool _horizontal;
	private bool _waitInit;
	private Vector2 _lastPos;

	[System.Serializable]
    public class PID
    {
        public float pFactor, iFactor, dFactor;

        private float integral;
        private float lastError;

        public PID(float _pFactor, float _iFactor, float _dFactor)
        {
            this.pFactor = _pFactor;
            this.iFactor = _iFactor;
            this.dFactor = _dFactor;
        }
        public float Update(float setpoint, float actual, float timeFrame)
        {
            float present = setpoint - actual;
            integral += present * timeFrame;            
            float deriv = (present - lastError) / timeFrame;
            lastError = present;
            return present * pFactor + integral * iFactor + deriv * dFactor;
        }
    }

	public PID m_PID;

	void Start () {
		_panels = new List<Transform>();
		
		_scrollRect = GetComponent<ScrollRect>();
		if(_scrollRect != null)
		{
			_content = _scrollRect.content;
			if(_scrollRect.vertical)
			{
				_horizontal = false;
			}
			else
			{
				_horizontal = true;
			}
		}
		// onValueChanged is ignored for 1.5 seconds, so layout changes at start do not count as
		// drags.
		Invoke("WaitInitDone", 1.5f);
	}

	void Update()
	{
		if(_beingDrag)
		{
			// A release is found by polling the mouse, then snapping to the item under the last
			// scroll position begins.
			if(!Input.GetMouseButton(0))
			{
				_beingDrag = false;
				_centerItem = true;
				// Moves the content along the scroll axis by the offset between the chosen panel and
				// the scroll rect, putting that panel at the rect's position. Each snap starts a fresh PID.
				_finalPos = (_content.position + Vector3.Scale(_scrollRect.transform.position - _panels[GetCurrentItem()].position, _horizontal ? Vector3.right : Vector3.up));
				m_PID = new PID(m_PID.pFactor, m_PID.iFactor, m_PID.dFactor);
			}
		}

		// The panels are the children of the content's first child; the list is rebuilt whenever
		// their count changes.
		if(_panels.Count == 0 || _content.GetChild(0).childCount != _panels.Count)
		{
			_panels = new List<Transform>();
			for (int i = 0; i < _content.GetChild(0).childCount; i++)
			{
				_panels.Add(_content.GetChild(0).GetChild(i));
			}
		}

		if(_centerItem)
		{
			if(_horizontal)
			{
				// The PID output is the per-frame move along the scroll axis.
				_content.Translate(m_PID.Update(_finalPos.x, _content.position.x, Time.deltaTime), 0, 0);
			}
			else
			{
				_content.Translate(0, m_PID.Update(_finalPos.y, _content.position.y, Time.deltaTime), 0);
			}

			// Within 1.5 units it snaps exactly and stops.
			if(Vector3.Distance(_finalPos, _content.position) < _distEnd)
			{
				_content.position = _finalPos;
				_centerItem = false;
			}
		}
	}

	void WaitInitDone()
	{
		_waitInit = true;
	}

	/// <summary>
	/// Splits the normalized position along the scroll axis into equal slots: with 4 panels, x = 0.6
	/// gives 0.6 / 0.25 = 2.4, item 2; x = 1 gives 4, clamped to 3, and past the start, 0. Vertically
	/// the first panel is at the top (y = 1), so 1 - y is split.
	/// </summary>
	public int GetCurrentItem()
	{
		float step = 1.0f / _panels.Count;
		float realValue = (_horizontal ? _lastPos.x : 1.0f - _lastPos.y) / step;
		int currentItem = (int)realValue;

		if(currentItem > _panels.Count -1)
			currentItem = _panels.Count - 1;
		if(currentItem < 0)
			currentItem = 0;
		
		return currentItem;
	}

	public void onValueChanged(Vector2 pos)
	{
		if(_waitInit)
		{
			// A change while the button is held counts as a drag and cancels any snap in progress.
			if(Input.GetMouseButton(0))
			{
				_beingDrag = true;
				_centerItem = false;
			}

			_lastPos = pos;
		}
	}
}
