using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRAVATRO_LayerWindow
{
	/// <summary>
	/// Opens windows from their prefabs, Resources/Windows/<id>, under itself (kept across scenes),
	/// and hands them the device back key.
	/// </summary>
	public class WindowManager : Singleton<WindowManager>
	{
		// In the order they were added; the last is the top one.
		private List<Window> m_Windows = new List<Window>();

		public override void Awake()
		{
			m_DontDestroyOnLoad = true;
			base.Awake();
		}

		void Update()
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Window[] l_Windows = m_Windows.ToArray();
				for(int l_I = l_Windows.Length - 1; l_I >= 0; --l_I)
				{
					if(l_Windows[l_I] != null && l_Windows[l_I].m_WindowState < Window.WindowState.Closing && l_Windows[l_I].OnBackButton())
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Synchronous: the window's Awake has run and GetWindow finds it on return; its Start comes
		/// on the next frame.
		/// </summary>
		public void AddWindow(WindowID.ID i_ID, Transform i_Parent = null)
		{
			GameObject l_Object = Instantiate(Resources.Load<GameObject>("Windows/" + i_ID));
			l_Object.name = i_ID.ToString();
			l_Object.transform.SetParent(i_Parent != null ? i_Parent : transform, false);

			Window l_Window = l_Object.GetComponent<Window>();
			if(l_Window == null)
			{
				Debug.LogError("WindowManager: Windows/" + i_ID + " has no Window component");
				Destroy(l_Object);
				return;
			}

			l_Window.m_WindowID = i_ID;
			// Its Awake may already have closed it.
			if(l_Window.m_WindowState != Window.WindowState.Closed)
			{
				m_Windows.Add(l_Window);
			}
		}

		/// <summary>
		/// The top window of that id, closing ones included; null once its close has finished.
		/// </summary>
		public Window GetWindow(WindowID.ID i_ID)
		{
			m_Windows.RemoveAll(l_Window => l_Window == null);
			for(int l_I = m_Windows.Count - 1; l_I >= 0; --l_I)
			{
				if(m_Windows[l_I].m_WindowID == i_ID)
				{
					return m_Windows[l_I];
				}
			}
			return null;
		}

		/// <summary>
		/// Closes that window with its animation; nothing happens if it is absent or already closing.
		/// </summary>
		public void RemoveWindow(WindowID.ID i_ID)
		{
			Window l_Window = GetWindow(i_ID);
			if(l_Window != null)
			{
				l_Window.Close(false);
			}
		}

		internal void ToTop(Window i_Window)
		{
			if(m_Windows.Remove(i_Window))
			{
				m_Windows.Add(i_Window);
			}
		}

		internal void Unregister(Window i_Window)
		{
			m_Windows.Remove(i_Window);
		}

		internal void FinishCloseLater(Window i_Window)
		{
			StartCoroutine(FinishCloseNextFrame(i_Window));
		}

		private IEnumerator FinishCloseNextFrame(Window i_Window)
		{
			yield return null;
			if(i_Window != null)
			{
				i_Window.FinishClose();
			}
		}
	}
}
