/*
 * Plays an audio event each time a tracked value returns to the enter height after first reaching
 * the exit height. The tracked value is either world Y position or the vertical part of a locally
 * rotated axis. For movement tracking, both thresholds are shifted once by the nurture bounds'
 * centre Y on the first Nurture enter. By default, Update does nothing outside Nurture, and gizmos
 * show both thresholds in the editor.
 */
using UnityEngine;

using DRAVATRO_Audio;

public class SoundCollector : MonoBehaviour
{
	public bool m_MovementBased = true;

	[EnumAttribute(typeof(AudioID_Global))]
	public string m_Event;

	public bool m_DeactivateOutsideNurture = true;

	[HeaderAttribute("Movement")]
	public float m_EnterHeight;
	/// <summary>
	/// With the enter height at its default of 0, the exit height lies above it, so CompareHeight
	/// uses its "top" direction.
	/// </summary>
	public float m_ExitHeight = 1.0f;
	private bool m_Exited;

	[HeaderAttribute("Rotation")]
	public Vector3 m_Axis = Vector3.forward;

	private Transform m_Transform;

	void Awake()
	{
		m_Transform = transform;

		if(m_MovementBased)
		{
			// RaiseBounds unregisters itself, so the offset is added only once per component.
			Gameflow.Instance.RegisterCallback(Gameflow.GameState.Nurture, Gameflow.CallbackType.Enter, RaiseBounds);
		}
	}

	void RaiseBounds()
	{
		m_EnterHeight += NurtureCamera.Instance.m_DragonBounds.center.y;
		m_ExitHeight += NurtureCamera.Instance.m_DragonBounds.center.y;

		Gameflow.Instance.UnregisterCallback(Gameflow.GameState.Nurture, Gameflow.CallbackType.Enter, RaiseBounds);
	}

	void Update ()
	{
		if(m_DeactivateOutsideNurture && Gameflow.Instance.CurrentState != Gameflow.GameState.Nurture)
		{
			return;
		}

		if(m_MovementBased)
		{
			CompareHeight(m_Transform.position.y);
		}
		else
		{
			// For a unit axis, the projection's y is that axis's rotated vertical part, ranging
			// from -1 to 1.
			Vector3 l_Rot = Vector3.Project(m_Transform.localRotation * m_Axis, Vector3.up);

			CompareHeight(l_Rot.y);
		}
	}

	private void CompareHeight(float i_Height)
	{
		// Gives the direction of the crossings. For example, with enter 0 and exit 1, reaching 1
		// or more arms the sound, and falling to 0 or below plays it and re-arms the check; with
		// exit below enter, both comparisons flip.
		bool l_Top = m_ExitHeight > m_EnterHeight;

		if(!m_Exited)
		{
			if((l_Top ? i_Height >= m_ExitHeight : i_Height <= m_ExitHeight))
			{
				m_Exited = true;
			}
		}

		if(m_Exited)
		{
			if( (l_Top ? i_Height <= m_EnterHeight : i_Height >= m_EnterHeight) )
			{
				m_Exited = false;
				AudioManager.Instance.Play(m_Event);
			}
		}
	}

	// http://docs.unity3d.com/ScriptReference/MonoBehaviour.OnDrawGizmosSelected.html
	void OnDrawGizmosSelected()
	{
		if(m_MovementBased)
		{
			Gizmos.color = Color.blue ;
			Bounds l_Bounds ;
			l_Bounds = new Bounds();
			l_Bounds.center = new Vector3(transform.position.x, m_EnterHeight, transform.position.z) ;
			l_Bounds.size = new Vector3(0.1f, 0.0f, 0.1f);
			Gizmos.DrawWireCube(l_Bounds.center, l_Bounds.size);

			Gizmos.color = Color.red ;
			l_Bounds.center = new Vector3(transform.position.x, m_ExitHeight, transform.position.z) ;
			Gizmos.DrawWireCube(l_Bounds.center, l_Bounds.size);
		}
		else
		{
			Gizmos.color = Color.blue ;
			// Draws from the object along the axis under its world rotation, with the end point
			// raised by each threshold, blue for enter and red for exit.
			Vector3 l_Line = transform.rotation * m_Axis ;
			Vector3 l_Dest = transform.position + l_Line ;
			l_Dest.y = l_Dest.y + m_EnterHeight ;
			Gizmos.DrawLine(transform.position, l_Dest);

			Gizmos.color = Color.red ;
			l_Line = transform.rotation * m_Axis ;
			l_Dest = transform.position + l_Line ;
			l_Dest.y = l_Dest.y + m_ExitHeight ;
			Gizmos.DrawLine(transform.position, l_Dest);
		}
	}
}
