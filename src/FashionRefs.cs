/*
 * Sets up the fashion scene. On Awake it opens the fashion window, snapshots the current dragon's
 * equipped item IDs and moves the Dragon to the pet position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FashionRefs : Singleton<FashionRefs>
{
	public GameObject m_SceneObjects = null;
	public Transform m_PetPos = null;

	// Equipment state
	private List<string> m_LastEquipItems = null;
	public List<string> LastEquipItems{ get { return m_LastEquipItems; } }	

	public override void Awake ()
	{
		base.Awake ();
		Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.AddWindow(DRAVATRO_LayerWindow.WindowID.ID.FashionWindow, null);
		OpenFashion();
	}

	void Activate (bool i_Activate)
	{
	}

	public void OpenFashion ()
	{
		Activate (true);

		// This is a separate copy, so later changes to the dragon's equipped list leave the
		// snapshot as it was.
		m_LastEquipItems = new List<string>(Singleton<DragonManager>.Instance.CurrentDragon.m_EquippedItems);

		Singleton<Dragon>.Instance.transform.position = m_PetPos.position;
		Singleton<Dragon>.Instance.transform.rotation = m_PetPos.rotation;
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		Activate (false);
	}

	public FashionDatas.Data GetItemData (string i_UniqueID)
	{
		foreach(FashionDatas.Data l_Data in Singleton<DragonManager>.Instance.FashionData.m_Fashions)
		{
			if(l_Data.m_UniqueID == i_UniqueID)
			{
				return l_Data;
			}
		}
		return null;
	}

	/// <summary>
	/// Checks multiset equality regardless of order: each entry of list 2 consumes one match from a
	/// copy of list 1. [a,a,b] against [b,a,a] gives true. [a,b] against [a,b,b] leaves one b
	/// unmatched, so Found 2 is not Count 3 and the result is false.
	/// </summary>
	public bool IsTheSame (List<string> i_List1, List<string> i_List2)
	{
		int l_Found = 0;
		List<string> l_Unmatched = new List<string>(i_List1);
		foreach(string l_String in i_List2)
		{
			if(l_Unmatched.Contains(l_String))
			{
				l_Unmatched.Remove(l_String);
				l_Found++;
			}
		}

		return l_Unmatched.Count == 0 && i_List2.Count == l_Found;
	}
}
