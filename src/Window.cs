using System.Collections.Generic;
using UnityEngine;

namespace DRAVATRO_LayerWindow
{
	/// <summary>
	/// Base of every window and popup. No clip plays here, so the open and close animations end by
	/// themselves: the first Update after Start stands in for the fade-in event, and a close
	/// without Immediate finishes on the WindowManager a frame later.
	/// </summary>
	public class Window : MonoBehaviour
	{
		internal enum WindowState
		{
			Opening,
			Idle,
			Closing,
			Closed,
		}

		protected Animator m_Animator;

		internal WindowID.ID m_WindowID = WindowID.ID.INVALID;
		internal WindowState m_WindowState = WindowState.Opening;

		// Buttons that EnableButtons(false) turned off, turned on again by EnableButtons(true).
		private List<EventButton> m_DisabledButtons = new List<EventButton>();

		protected virtual void Awake()
		{
			m_Animator = GetComponent<Animator>();
			if(m_Animator != null)
			{
				m_Animator.SetTrigger("In");
			}
		}

		// Shown again (the daily board is preloaded hidden under the selector): it is the top one.
		protected virtual void OnEnable()
		{
			if(WindowManager.Exists())
			{
				WindowManager.Instance.ToTop(this);
			}
		}

		protected virtual void Update()
		{
			if(m_WindowState == WindowState.Opening)
			{
				// Sent as the animation event would be, so a subclass hiding OnFadeInComplete gets it.
				SendMessage("OnFadeInComplete");
			}
			else if(m_WindowState == WindowState.Idle)
			{
				WindowIdle();
			}
		}

		/// <summary>
		/// Ticked every frame between the fade-in and the close.
		/// </summary>
		protected virtual void WindowIdle()
		{
		}

		/// <summary>
		/// Runs once the close is done: the window is no longer listed and is destroyed at the end
		/// of the frame.
		/// </summary>
		protected virtual void WindowClosed()
		{
		}

		/// <summary>
		/// Offered the back key, top window first; true stops it there.
		/// </summary>
		public virtual bool OnBackButton()
		{
			return false;
		}

		public void OnFadeInComplete()
		{
			if(m_WindowState == WindowState.Opening)
			{
				m_WindowState = WindowState.Idle;
			}
		}

		public void Close(bool i_Immediate)
		{
			if(m_WindowState == WindowState.Closed || (m_WindowState == WindowState.Closing && !i_Immediate))
			{
				return;
			}

			if(i_Immediate)
			{
				FinishClose();
				return;
			}

			m_WindowState = WindowState.Closing;
			if(m_Animator != null)
			{
				m_Animator.SetTrigger("Out");
			}
			Singleton<WindowManager>.Instance.FinishCloseLater(this);
		}

		internal void FinishClose()
		{
			if(m_WindowState == WindowState.Closed)
			{
				return;
			}

			m_WindowState = WindowState.Closed;
			if(WindowManager.Exists())
			{
				WindowManager.Instance.Unregister(this);
			}
			Destroy(gameObject);
			WindowClosed();
		}

		public void EnableButtons(bool i_Enable)
		{
			if(i_Enable)
			{
				foreach(EventButton l_Button in m_DisabledButtons)
				{
					if(l_Button != null)
					{
						l_Button.disabled = false;
					}
				}
				m_DisabledButtons.Clear();
				return;
			}

			foreach(EventButton l_Button in GetComponentsInChildren<EventButton>())
			{
				if(!l_Button.disabled)
				{
					l_Button.disabled = true;
					m_DisabledButtons.Add(l_Button);
				}
			}
		}
	}
}
