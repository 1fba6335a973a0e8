/*
 * Drives a UI button from pointer events. Each ButtonEvent restyles one object per state, each
 * SoundDelegate plays audio for a mouse event, and each EventDelegate sends a message on click.
 * The static m_CurrentButton lets only one button be pressed at a time; OnPointerDown claims it,
 * and OnPointerUp or OnPointerExit releases it. Presses, releases and sounds are gated by
 * TutorialManager, so during a tutorial only the button whose m_TutorialAction is current
 * responds. A click fires only when the pointer is released, without dragging, over the same
 * button it was pressed on.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using DRAVATRO_Audio;

public class EventButton : MonoBehaviour,
												IEventSystemHandler,
												IPointerDownHandler,
												IPointerUpHandler,
												IPointerEnterHandler,
												IPointerExitHandler
{
	//=========================================================================
	// TYPES
	//=========================================================================
	public enum ButtonState
	{
		/// <summary>
		/// These values index the per-state arrays of ButtonEvent, so this order must match the
		/// four entries in m_Colors, m_Sprites, m_PunchValues and m_Triggers.
		/// </summary>
		Normal = 0,
		Highlighted,
		Pressed,
		Disabled
	}

	public enum ArgumentType
	{
		Void = 0,
		Int,
		Float,
		String,
		Bool,
		Object
	}

	public enum MouseEvent
	{
		Click_Normal,
		Mouse_Hover,
		Mouse_Pressed,
		Click_Disabled
	}

	[System.Serializable]
	public class ButtonEvent
	{
		public GameObject m_MainObj;
		public Color[] m_Colors;
		public Sprite[] m_Sprites;

		public bool m_ChangeSprite;
		public bool m_ChangeColor;
		public bool m_PunchScale;
		public bool m_OnlyAlpha;

		public float[] m_PunchValues;
		public bool m_UseAnimator;
		public string[] m_Triggers;
		
		/// <summary>
		/// Zero means unset: Awake records the real scale, and ApplyEvent skips punch scaling while
		/// this stays zero.
		/// </summary>
		public Vector3 m_InitialScale = Vector3.zero;
		public bool m_OpenInEditor = true;
		
		//Constructor
		//---------------------
		public ButtonEvent( GameObject _obj )
		{
			// Seeds all four states with the object's current color and sprite and a punch of 1,
			// so the defaults change nothing. m_Colors or m_Sprites stay null when the matching
			// component is missing.
			m_MainObj = _obj;
			m_ChangeColor = true;
			
			Graphic gr = m_MainObj.GetComponent<Graphic>();
			if( gr != null )
			{
				Color curCol = gr.color;
				m_Colors = new Color[] { curCol, curCol, curCol, curCol };
			}
			
			Image img = m_MainObj.GetComponent<Image>();
			if( img != null )
			{
				Sprite curSprite = img.sprite;
				m_Sprites = new Sprite[] { curSprite, curSprite, curSprite, curSprite };
			}
			
			m_PunchValues = new float[] { 1f, 1f, 1f, 1f };
		}
	}

	[System.Serializable]
	public class SoundDelegate
	{
		public MouseEvent m_MouseEvent;
		public string m_AudioEvent = "ui_clic";
	}

	[System.Serializable]
	public class EventDelegate
	{
		public GameObject m_GameObject;
		public string m_MethodName;

		//Arguments
		//------------
		public ArgumentType m_ArgumentType = ArgumentType.Void;
		public int			m_ArgInt = 0;
		public float		m_ArgFloat = 0;
		public bool			m_ArgBool = false;
		public string		m_ArgString = null;
		public Object		m_ArgObject = null;

		//Constructor
		//--------------------
		public EventDelegate( ) {}
		public EventDelegate( GameObject _gObj, string _methName )
		{
			m_GameObject = _gObj;
			m_MethodName = _methName;
		}

		//Arg setters
		//------------------
		public void SetInt( int _value )
		{
			// Each setter also switches the argument type, so the last setter called decides what
			// CallEvent sends.
			m_ArgumentType = ArgumentType.Int;
			m_ArgInt = _value;
		}
		
		public void SetFloat( float _value )
		{
			m_ArgumentType = ArgumentType.Float;
			m_ArgFloat = _value;
		}
		
		public void SetBool( bool _value )
		{
			m_ArgumentType = ArgumentType.Bool;
			m_ArgBool = _value;
		}
		
		public void SetString( string _value )
		{
			m_ArgumentType = ArgumentType.String;
			m_ArgString = _value;
		}
		
		public void SetObject( Object _value )
		{
			m_ArgumentType = ArgumentType.Object;
			m_ArgObject = _value;
		}

		//Method Calling
		//--------------------
		public void CallEvent()
		{
			// Sends by method name to the components on m_GameObject. An Object argument that is
			// null sends nothing at all.
			if (m_GameObject != null && m_MethodName != null)
			{
				switch( m_ArgumentType )
				{
				case ArgumentType.Int:
					m_GameObject.SendMessage( m_MethodName, m_ArgInt );
					break;
				case ArgumentType.Float:
					m_GameObject.SendMessage( m_MethodName, m_ArgFloat );
					break;
				case ArgumentType.Bool:
					m_GameObject.SendMessage( m_MethodName, m_ArgBool );
					break;
				case ArgumentType.String:
					m_GameObject.SendMessage( m_MethodName, m_ArgString );
					break;
				case ArgumentType.Object:
					if( m_ArgObject != null )
					{
						m_GameObject.SendMessage( m_MethodName, m_ArgObject );
					}
					break;
				case ArgumentType.Void:
					m_GameObject.SendMessage( m_MethodName );
					break;
				}
			}
		}
	}

	//=========================================================================
	// MEMBERS
	//=========================================================================
	public bool m_Disabled = false;
	bool m_Pressed;
	/// <summary>
	/// True while the pointer has stayed on this button since the press. Leaving clears it, so the
	/// release won't click.
	/// </summary>
	bool m_InButton;
	public TutorialAction m_TutorialAction = TutorialAction.None;

	public List<ButtonEvent> m_Events = new List<ButtonEvent>();
	public List<SoundDelegate> m_SoundsOnClick = new List<SoundDelegate>();
	public List<EventDelegate> m_EventsOnClick = new List<EventDelegate>();

	//=========================================================================
	// FUNCTIONS
	//=========================================================================
	public static EventButton m_CurrentButton = null;
	void Awake()
	{
		m_Pressed = false;

		foreach( ButtonEvent evt in m_Events )
		{
			// Captures the base scale that punch values multiply. Every ButtonEvent must have
			// m_MainObj set.
			evt.m_InitialScale = evt.m_MainObj.transform.localScale;
		}
	}

	void Start( )
	{
		if( m_Disabled)
		{
			foreach( ButtonEvent evt in m_Events )
			{
				ApplyEvent( evt, ButtonState.Disabled );
			}
		}
	}

	//Mouse Methods
	//----------------------
	public void OnPointerEnter( PointerEventData eventData )
	{
		// Hover restyles the button whatever the tutorial step, though PlaySoundEvent checks the
		// step before playing.
		if( m_Disabled == false && m_Pressed == false )
		{
			foreach( ButtonEvent evt in m_Events )
			{
				ApplyEvent( evt, ButtonState.Highlighted );
			}

			PlaySoundEvent( MouseEvent.Mouse_Hover );
		}
	}

	public void OnPointerExit( PointerEventData eventData )
	{
		m_InButton = false;

		if( m_Disabled == false )
		{
			foreach( ButtonEvent evt in m_Events )
			{
				ApplyEvent( evt, ButtonState.Normal );
			}
		}

		// Leaving releases the shared press slot, so the later release on this button triggers no
		// click.
		if( m_CurrentButton == this )
		{
			m_CurrentButton = null;
		}
	}

	public void OnPointerDown( PointerEventData eventData )
	{
		if( Singleton<TutorialManager>.Instance.IsCurrentAction( m_TutorialAction ) )
		{

			if( m_Disabled == false && m_CurrentButton == null )
			{
				m_CurrentButton = this;
				m_Pressed = true;
				m_InButton = true;

				foreach( ButtonEvent evt in m_Events )
				{
					ApplyEvent( evt, ButtonState.Pressed );
				}

				PlaySoundEvent( MouseEvent.Mouse_Pressed );
			}
		}
	}

	public void OnPointerUp( PointerEventData eventData )
	{
		// When the release ends a drag, this whole block is skipped, including clearing
		// m_CurrentButton.
		if( Singleton<TutorialManager>.Instance.IsCurrentAction( m_TutorialAction ) && !eventData.dragging)
		{
			if( m_CurrentButton == this )
			{
				m_Pressed = false;

				//Only trigger the events when the button is released in it (hasn't dragged out of it)
				if( m_InButton )
				{
					m_InButton = false;
					ApplyClick(eventData);
				}
			
				if( m_Disabled == false )
				{
					foreach( ButtonEvent evt in m_Events )
					{
						ApplyEvent( evt, ButtonState.Normal );
					}
				}
			}

			// This clears the slot even when another button holds it, as long as this button's
			// tutorial action is current.
			m_CurrentButton = null;
		}
	}

	/// <summary>
	/// Rechecks the tutorial step and the disabled flag itself. When enabled, it runs every click
	/// delegate in list order and then the click sound. When disabled, it plays only the
	/// disabled-click sound.
	/// </summary>
	public void ApplyClick( PointerEventData eventData )
	{
		if( Singleton<TutorialManager>.Instance.IsCurrentAction( m_TutorialAction ) )
		{
			if( m_Disabled == false )
			{
				foreach( EventDelegate evt in m_EventsOnClick )
				{
					evt.CallEvent();
				}
	
				PlaySoundEvent( MouseEvent.Click_Normal );
			}
			else
			{
				PlaySoundEvent( MouseEvent.Click_Disabled );
			}
		}
	}

	//Methods
	//------------------------------
	public bool disabled
	{
		get { return m_Disabled; }
		// Restyles at once. Re-enabling goes to Normal even if the pointer is still over or
		// pressing the button.
		set
		{
			m_Disabled = value;

			if( m_Disabled )
			{
				foreach( ButtonEvent evt in m_Events )
				{
					ApplyEvent( evt, ButtonState.Disabled );
				}
			}
			else
			{
				foreach( ButtonEvent evt in m_Events )
				{
					ApplyEvent( evt, ButtonState.Normal );
				}
			}
		}
	}

	public void ApplyEvent(ButtonEvent _evt, ButtonState _state)
	{
		// Equals(this, null) goes through UnityEngine.Object's Equals override, which treats a
		// destroyed component as null, so a destroyed button applies nothing.
		if( Equals(this, null) == false && _evt != null && _evt.m_MainObj != null )
		{
			if( _evt.m_PunchScale && _evt.m_InitialScale != Vector3.zero )
			{
				// The state casts to an index: Pressed is 2, so with punch values {1, 1, 1.1, 1}
				// and a base scale of 1 the object becomes 1.1.
				_evt.m_MainObj.transform.localScale = _evt.m_InitialScale * _evt.m_PunchValues[(int)_state];
			}

			if( _evt.m_ChangeSprite )
			{
				Image img = _evt.m_MainObj.GetComponent<Image>();
				if( img != null )
				{
					img.sprite = _evt.m_Sprites[(int)_state];
				}
			}

			if( _evt.m_ChangeColor )
			{
				if( !_evt.m_OnlyAlpha )
				{
					// TextMeshProUGUI is checked first and set directly. Other objects need a
					// Graphic component here.
					if( _evt.m_MainObj.GetComponent<TextMeshProUGUI>() == null )
					{
						_evt.m_MainObj.GetComponent<Graphic>().color = _evt.m_Colors[(int)_state];
					}
					else
					{
						_evt.m_MainObj.GetComponent<TextMeshProUGUI>().color = _evt.m_Colors[(int)_state];
					}
				}
				else
				{
					// Only the alpha of the state color is applied, and the object's current RGB
					// is kept.
					Color curColor = _evt.m_MainObj.GetComponent<Graphic>().color;
					curColor.a = _evt.m_Colors[(int)_state].a;
					_evt.m_MainObj.GetComponent<Graphic>().color = curColor;
				}
			}

			if( _evt.m_UseAnimator )
			{
				_evt.m_MainObj.GetComponent<Animator>().SetTrigger( _evt.m_Triggers[(int)_state] );
			}
		}
	}

	void PlaySoundEvent( MouseEvent _event )
	{
		// No sound plays at all, hover included, unless this button's tutorial action is current.
		if( !Singleton<TutorialManager>.Instance.IsCurrentAction( m_TutorialAction ) ) return;

		foreach( SoundDelegate snd in m_SoundsOnClick )
		{
			// Every entry matching the event plays, so one mouse event can play several sounds.
			// Nothing plays without an AudioManager.
			if( snd.m_MouseEvent == _event && Singleton<AudioManager>.Exists() )
			{
				Singleton<AudioManager>.Instance.Play( snd.m_AudioEvent, null );
			}
		}
	}
}
