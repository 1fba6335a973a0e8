/*
 * Passes reset, stamp and icon loading on to the DailyBoardCell components under this object,
 * choosing per cell by comparing its m_Index with DailyRewardManager's current cell index. Only
 * active cells are found, because GetComponentsInChildren is called without includeInactive.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DRAVATRO_LayerWindow;

public class DailyBoardGrid : MonoBehaviour 
{
	DailyBoardPopup popup;

	public void Reset()
	{
		DailyBoardCell[] cells = GetComponentsInChildren<DailyBoardCell>();
		
		foreach(DailyBoardCell cell in cells)
		{
			cell.Reset();
		}
	}

	public void LoadStamps()
	{
		popup = WindowManager.Instance.GetWindow(WindowID.ID.DailyBoardPopup) as DailyBoardPopup;
		
		DailyBoardCell[] cells = GetComponentsInChildren<DailyBoardCell>();
		
		foreach(DailyBoardCell cell in cells)
		{
			int index = cell.m_Index;
			int currentCellIndex = DailyRewardManager.Instance.GetCurrentCellIndex();

			// The current cell is skipped here; LoadCurrentCellStamp stamps it with animation and
			// the current dragon.
			if(index != currentCellIndex)
			{
				cell.LoadStamp();
			}
		}
	}

	public void LoadCurrentCellStamp()
	{
		popup = WindowManager.Instance.GetWindow(WindowID.ID.DailyBoardPopup) as DailyBoardPopup;
		
		int currentCellIndex = DailyRewardManager.Instance.GetCurrentCellIndex();
		
		DailyBoardCell[] cells = GetComponentsInChildren<DailyBoardCell>();
		
		foreach(DailyBoardCell cell in cells)
		{
			int index = cell.m_Index;

			if(index == currentCellIndex)
			{
				DragonID dragonId = DragonManager.Instance.CurrentDragon.m_DragonID;

				cell.LoadAnimatedStamp(dragonId);
			}
		}
	}

	public void LoadIcons()
	{
		popup = WindowManager.Instance.GetWindow(WindowID.ID.DailyBoardPopup) as DailyBoardPopup;
		
		List<DailyRewardType> Content = popup.m_Content;
		
		DailyBoardCell[] cells = GetComponentsInChildren<DailyBoardCell>();
		
		foreach(DailyBoardCell cell in cells)
		{
			int index = cell.m_Index;
			
			// Cells past the end of the content list get no icon; with 10 entries, a cell at index
			// 12 stays empty.
			if(index < Content.Count)
			{
				cell.LoadIcon (Content[index]);
			}
		}
	}
}
