/*
 * Keeps the player's dragon roster, gem balance and purchases, and moves level progress, cosmetic
 * items and rewards between saved data and the live scene. Each unlocked dragon has a DragonInfo
 * record holding its level, XP, pending rewards and equipped item ids, and most calls act on the
 * one picked by m_CurrentDragonID through CurrentDragon. XP and gems earned outside the Nurture
 * state are banked and then spawned as collectables when Nurture is entered, after any
 * finished-adventure popup closes. Reaching a level threshold queues a level-up that
 * CompleteLevelUp applies later. State is saved to and restored from a binary stream in a fixed
 * field order through callbacks registered with SaveGameManager.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;

public class DragonManager : Singleton<DragonManager>
{
	public delegate void OnGemsChange(int i_Gems);
	public delegate void OnLevelChange(int i_Level);
	public delegate void OnXPChange(float i_CurrentXP);

	public OnGemsChange m_OnGemsChange;
	public OnXPChange m_OnXPChange;
	public OnLevelChange m_OnLevelChange;

	/// <summary>
	/// XP needed to finish each level, indexed by the zero-based level; its length also caps the
	/// highest level a dragon can reach.
	/// </summary>
	public int[] m_LevelXP;
	public int m_LevelUpGems = 5;
	public int m_StartingGems = 50;
	public DragonID[] m_OrderMenu;
	public List<FashionPack> m_OrderList;

	private FashionDatas m_FashionData = null;
	public FashionDatas FashionData { get { return m_FashionData; } }
	public List<string> m_NewFashionItems = new List<string>();
	public List<string> m_NewLandscapingItems = new List<string>();
	public List<string> m_BoughtItems = new List<string>();
	public List<string> m_BoughtLandscaping = new List<string>();
	
	private LandscapingDatas m_LandscapingData = null;
	public LandscapingDatas LandscapingData { get { return m_LandscapingData; } }

	private DragonDatas m_DragonData = null;
	public DragonDatas DragonData { get { return m_DragonData; } }

	[Header("Special Occasion")]
	public SpecialOccasion m_SpecialOccasion;
	
	[HideInInspector]
	public DragonID m_SelectorDragonID = DragonID.Brushfire;

	#region DragonInfo
	/// <summary>
	/// Per-dragon saved progress, created by UnlockDragon or ResetData and found by id through
	/// GetDragonInfo.
	/// </summary>
	[Serializable]
	public class DragonInfo : DravatroSerialization.IDravatroSerializable 
	{
		public DragonID m_DragonID;
		public bool m_Hatched = false;
		private int m_CurrentLevel = 0;
		public int m_CurrentXP = 0;
		/// <summary>
		/// Orbs earned while this dragon was not on screen in Nurture; AfterAdventureCheck spawns
		/// them and sets this back to zero.
		/// </summary>
		public int m_XPToSpawn = 0;
		public bool m_AdventureRequest = false;
		public bool m_AdventureCompleted = false;
		public bool m_RaftIsNew = false;
	
		public List<string> m_EquippedItems = new List<string>();
		public List<string> m_EquippedLandscaping = new List<string>();
		/// <summary>
		/// Queue of target levels (CurrentLevel + 1 at the time the threshold was hit);
		/// CompleteLevelUp applies and removes the front entry.
		/// </summary>
		public List<int> m_LevelUps = new List<int>();

		/// <summary>
		/// Reads are clamped to 0..m_LevelXP.Length-1, so a saved level past the table still
		/// indexes it. The setter ignores the assigned value and steps the stored level up by one
		/// under the same clamp, so CurrentLevel++ raises the level by exactly one.
		/// </summary>
		public int CurrentLevel
		{
			get{ return Mathf.Clamp(m_CurrentLevel , 0, Singleton<DragonManager>.Instance.m_LevelXP.Length - 1);}
			set{ m_CurrentLevel = Mathf.Clamp(m_CurrentLevel + 1, 0, Singleton<DragonManager>.Instance.m_LevelXP.Length-1);}
		}
		public float CurrentPercXP
		{
			// Fraction of the current level filled, e.g. 50 XP against m_LevelXP[2] = 200 gives
			// 0.25; it can exceed 1 while a level-up is waiting.
			get{ return (float)m_CurrentXP / Singleton<DragonManager>.Instance.m_LevelXP[CurrentLevel];}
		}

		public bool WaitingForLevelUp()
		{
			return m_LevelUps.Count > 0;
		}

		public void AddEquipped(string i_Item)
		{
			if(!m_EquippedItems.Contains(i_Item))
				m_EquippedItems.Add(i_Item);
		}

		public void RemoveEquipped(string i_Item)
		{
			if(m_EquippedItems.Contains(i_Item))
				m_EquippedItems.Remove(i_Item);
		}

		public void AddEquippedLandscaping(string i_Item)
		{
			if(!m_EquippedLandscaping.Contains(i_Item))
				m_EquippedLandscaping.Add(i_Item);
		}

		public void RemoveEquippedLandscaping(string i_Item)
		{
			if(m_EquippedLandscaping.Contains(i_Item))
				m_EquippedLandscaping.Remove(i_Item);
		}

		public void ResetData()
		{
			m_Hatched = false;
			m_CurrentLevel = 0;
			m_CurrentXP = 0;
			m_XPToSpawn = 0;
			m_EquippedItems = new List<string>();
			m_EquippedLandscaping = new List<string>();
			m_AdventureRequest = false;
			m_AdventureCompleted = false;
		}

		/// <summary>
		/// Reads fields in exactly the order WriteBinary writes them, so any field added must go
		/// into both methods at the same position.
		/// </summary>
		public DravatroSerialization.IDravatroSerializable ReadBinary(BinaryReader aInput)
		{
			DravatroSerialization.DravatroSerializer<bool>.Read(aInput, ref m_Hatched);
			DravatroSerialization.DravatroSerializer<int>.Read(aInput, ref m_CurrentLevel);
			DravatroSerialization.DravatroSerializer<int>.Read(aInput, ref m_CurrentXP);
			DravatroSerialization.DravatroSerializer<int>.Read(aInput, ref m_XPToSpawn);
			int tempInt = 0;
			DravatroSerialization.DravatroSerializer<int>.Read(aInput, ref tempInt);
			m_DragonID = (DragonID)tempInt;

			DravatroSerialization.DravatroSerializer<List<string>, string>.Read(aInput, ref m_EquippedItems);
			DravatroSerialization.DravatroSerializer<List<string>, string>.Read(aInput, ref m_EquippedLandscaping);
			DravatroSerialization.DravatroSerializer<List<int>, int>.Read(aInput, ref m_LevelUps);

			DravatroSerialization.DravatroSerializer<bool>.Read(aInput, ref m_AdventureRequest);
			DravatroSerialization.DravatroSerializer<bool>.Read(aInput, ref m_AdventureCompleted);
			return this;
		}

		public void WriteBinary(BinaryWriter aOutput)
		{
			DravatroSerialization.DravatroSerializer<bool>.Write(aOutput, m_Hatched);
			DravatroSerialization.DravatroSerializer<int>.Write(aOutput, m_CurrentLevel);
			DravatroSerialization.DravatroSerializer<int>.Write(aOutput, m_CurrentXP);
			DravatroSerialization.DravatroSerializer<int>.Write(aOutput, m_XPToSpawn);
			DravatroSerialization.DravatroSerializer<int>.Write(aOutput, (int)m_DragonID);

			DravatroSerialization.DravatroSerializer<List<string>, string>.Write(aOutput, m_EquippedItems);
			DravatroSerialization.DravatroSerializer<List<string>, string>.Write(aOutput, m_EquippedLandscaping);
			DravatroSerialization.DravatroSerializer<List<int>, int>.Write(aOutput, m_LevelUps);

			DravatroSerialization.DravatroSerializer<bool>.Write(aOutput, m_AdventureRequest);
			DravatroSerialization.DravatroSerializer<bool>.Write(aOutput, m_AdventureCompleted);
		}
	}

	private List<DragonInfo> m_DragonInfos = new List<DragonInfo>();
	#endregion

	private DragonID m_CurrentDragonID = DragonID.Brushfire;

	private int m_Gems = 0;
	private int m_GemsToSpawn = 0;
	private DragonDatas.Data m_CurrentData = null;
	private List<string> m_Packs = new List<string>();
	private bool m_FirstTimeOpen = true;
	public bool FirstTimeOpen
	{
		get{return m_FirstTimeOpen;}
		set{m_FirstTimeOpen = value;}
	}

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();

		m_FashionData = Resources.Load<FashionDatas>("Data/FashionData");
		m_LandscapingData = Resources.Load<LandscapingDatas>("Data/LandscapingData");
		m_DragonData = Resources.Load<DragonDatas>("Data/DragonData");
		
		m_SelectorDragonID = DragonID.Brushfire; 
	}

	// Use this for initialization
	void Start () 
	{
		// Registers under the type's name so SaveGameManager can call LoadGame, SaveGame and
		// ResetData for this object.
		SaveGameManager.Instance.Register(this.GetType().ToString(), new RegisteredGameData.Load(LoadGame), new RegisteredGameData.Save(SaveGame), new RegisteredGameData.Reset(ResetData));
		Resources.UnloadAsset(m_FashionData);
		Resources.UnloadAsset(m_LandscapingData);
		Resources.UnloadAsset(m_DragonData);

		Gameflow.Instance.RegisterCallback(Gameflow.GameState.Nurture, Gameflow.CallbackType.Enter, EnterNurture);
	}
	
	override public void OnDestroy()
	{
		base.OnDestroy();
		// Skips unregistering when no Gameflow instance exists at teardown.
		if(Gameflow.Exists())
		{
			Gameflow.Instance.UnregisterCallback(Gameflow.GameState.Nurture, Gameflow.CallbackType.Enter, EnterNurture);
		}
	}

	/// <summary>
	/// Runs on each entry to Nurture. When the current dragon has a finished adventure,
	/// AfterAdventureCheck is handed to the popup as its follow-up; if the popup cannot be found,
	/// the banked rewards are not spawned on this entry.
	/// </summary>
	private void EnterNurture()
	{
		//check if the adventure needs to be resolved
		if(AdventureManager.Exists() && AdventureManager.Instance.DragonCompleteAdventure(CurrentDragon.m_DragonID))
		{
			DRAVATRO_LayerWindow.WindowManager.Instance.AddWindow(DRAVATRO_LayerWindow.WindowID.ID.CompletedAdventurePopup);
			BaseAdventurePopup adventurePopup = (BaseAdventurePopup)DRAVATRO_LayerWindow.WindowManager.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.CompletedAdventurePopup);
			if(adventurePopup != null)
			{
				adventurePopup.Setup(AdventureManager.Instance.AdventureWithDragon(CurrentDragon.m_DragonID), AfterAdventureCheck);
			}
		}
		else
		{
			AfterAdventureCheck();
		}
	}
	
	/// <summary>
	/// Spawns banked orbs and gems, then clears the counters so they are not spawned twice. A
	/// queued level-up is started only when the loading screen is heading to Nurture or nowhere.
	/// </summary>
	private void AfterAdventureCheck()
	{
		bool l_GainedRewards = false;
		if(CurrentDragon.m_XPToSpawn > 0)
		{
			Dragon.Instance.SpawnCollectables(Collectable.Type.Orb, CurrentDragon.m_XPToSpawn);
			CurrentDragon.m_XPToSpawn = 0;
			l_GainedRewards = true;
		}
		if(m_GemsToSpawn > 0)
		{
			Dragon.Instance.SpawnCollectables(Collectable.Type.Gem, m_GemsToSpawn);
			m_GemsToSpawn = 0;
			l_GainedRewards = true;
		}
		if(l_GainedRewards)
		{
			Dragon.Instance.PlayWin();
		}
		
		if(CurrentDragon.m_LevelUps.Count > 0)
		{
			if(LoadingWindow.m_NextState == Gameflow.GameState.Nurture || LoadingWindow.m_NextState == Gameflow.GameState.None)
			{
				Dragon.Instance.StartLevelUp();

				DRAVATRO_LayerWindow.WindowManager.Instance.AddWindow(DRAVATRO_LayerWindow.WindowID.ID.LevelUpPopup);
			}
		}
	}

	/// <summary>
	/// Starts a new game with Braebyrn as the only unlocked and selected dragon and m_StartingGems
	/// in the balance.
	/// </summary>
	public void ResetData()
	{
		DragonInfo l_Dragon = new DragonInfo();
		l_Dragon.m_DragonID = DragonID.Braebyrn;
		m_DragonInfos = new List<DragonInfo>();
		m_DragonInfos.Add(l_Dragon);
		m_Gems = m_StartingGems;
		m_GemsToSpawn = 0;
		m_FirstTimeOpen = true;
		m_CurrentDragonID = DragonID.Braebyrn;
		m_Packs = new List<string>();
		m_BoughtItems = new List<string>();
		m_BoughtLandscaping = new List<string>();
	}

	/// <summary>
	/// The field order here is the save format and must match LoadGame read for read.
	/// </summary>
	public void SaveGame(BinaryWriter ao_OutputStream)
	{
		DravatroSerialization.DravatroSerializerClass<List<DragonInfo>, DragonInfo>.Write(ao_OutputStream, m_DragonInfos);
		DravatroSerialization.DravatroSerializer<int>.Write(ao_OutputStream, m_Gems);
		DravatroSerialization.DravatroSerializer<int>.Write(ao_OutputStream, m_GemsToSpawn);
		DravatroSerialization.DravatroSerializer<int>.Write(ao_OutputStream, (int)m_CurrentDragonID);
		DravatroSerialization.DravatroSerializer<int>.Write(ao_OutputStream, (int)m_SelectorDragonID);
		DravatroSerialization.DravatroSerializer<List<string>, string>.Write(ao_OutputStream, m_Packs);
		DravatroSerialization.DravatroSerializer<List<string>, string>.Write(ao_OutputStream, m_BoughtItems);
		DravatroSerialization.DravatroSerializer<List<string>, string>.Write(ao_OutputStream, m_BoughtLandscaping);
		DravatroSerialization.DravatroSerializer<bool>.Write(ao_OutputStream, m_FirstTimeOpen);
	}

	public void	LoadGame(BinaryReader ao_InputStream) 
	{
		// Replaces the whole dragon list with the stored one, so dragons unlocked before loading
		// are dropped.
		DravatroSerialization.DravatroSerializerClass<List<DragonInfo>, DragonInfo>.Read(ao_InputStream, out m_DragonInfos);
		DravatroSerialization.DravatroSerializer<int>.Read(ao_InputStream, ref m_Gems);
		DravatroSerialization.DravatroSerializer<int>.Read(ao_InputStream, ref m_GemsToSpawn);
		int l_TempID = 0;
		DravatroSerialization.DravatroSerializer<int>.Read(ao_InputStream, ref l_TempID);
		m_CurrentDragonID = (DragonID)l_TempID;

		l_TempID = 0;
		DravatroSerialization.DravatroSerializer<int>.Read(ao_InputStream, ref l_TempID);
		m_SelectorDragonID = (DragonID)l_TempID;

		DravatroSerialization.DravatroSerializer<List<string>, string>.Read(ao_InputStream, ref m_Packs);

		DravatroSerialization.DravatroSerializer<List<string>, string>.Read(ao_InputStream, ref m_BoughtItems);
		DravatroSerialization.DravatroSerializer<List<string>, string>.Read(ao_InputStream, ref m_BoughtLandscaping);
		DravatroSerialization.DravatroSerializer<bool>.Read(ao_InputStream, ref m_FirstTimeOpen);
	}

	#region Gems
	public int Gems
	{
		get{ return m_Gems; }
	}
	
	/// <summary>
	/// No lower bound here, so a negative argument can take the balance below zero, unlike
	/// RemoveGems.
	/// </summary>
	public void AddGems(int i_Gems)
	{
		m_Gems += i_Gems;
		if(m_OnGemsChange != null)
			m_OnGemsChange(m_Gems);

		Singleton<DRAVATRO_Audio.AudioManager>.Instance.Play(DRAVATRO_Audio.AudioID_Global.ui_gem_counter, null);
	}

	/// <summary>
	/// In Nurture the gems appear at once as collectables. Elsewhere they are added to
	/// m_GemsToSpawn until the next Nurture entry.
	/// </summary>
	public void SpawnGems(int i_Gems)
	{
		if (Gameflow.Instance.CurrentState == Gameflow.GameState.Nurture)
		{
			Dragon.Instance.SpawnCollectables(Collectable.Type.Gem, i_Gems);
		}
		else
		{	
			m_GemsToSpawn += i_Gems;
		}
	}
	
	public void RemoveGems(int i_Gems)
	{
		// Floors the balance at zero, e.g. 10 gems minus 15 leaves 0, and listeners get the
		// floored value.
		m_Gems -= i_Gems;
		if(m_Gems < 0) m_Gems = 0;
		if(m_OnGemsChange != null)
			m_OnGemsChange(m_Gems);
	}
	#endregion
	
	#region Dragon
	/// <summary>
	/// Must be called before SpawnDragon, which reads m_CurrentData.
	/// </summary>
	public void SetCurrentDragon(DragonDatas.Data i_Data)
	{
		m_CurrentDragonID = i_Data.m_ID;
		m_CurrentData = i_Data;
	}

	/// <summary>
	/// Does nothing while a Dragon already exists. The dragon prefab is always set up and kept
	/// across scene loads. An unhatched dragon also gets its egg prefab, placed at the centre of
	/// the nurture camera's dragon bounds.
	/// </summary>
	public void SpawnDragon()
	{
		if(!Dragon.Exists())
		{
			DragonInfo l_Info = GetDragonInfo(m_CurrentData.m_ID);
			GameObject l_Dragon = m_CurrentData.m_Prefab.Instantiate();
			Dragon l_DragonInstance = l_Dragon.GetComponent<Dragon>();
			l_DragonInstance.Setup(m_CurrentData, l_Info);
			DontDestroyOnLoad(l_DragonInstance.gameObject);

			if(!l_Info.m_Hatched)
			{
				l_Dragon = m_CurrentData.m_PrefabEgg.Instantiate();
				l_Dragon.transform.position = NurtureCamera.Instance.m_DragonBounds.center;
			}
		}
	}
	
	public DragonInfo CurrentDragon
	{
		get{ return GetDragonInfo(m_CurrentDragonID);}
	}

	public float CurrentPercXP
	{
		get{ return CurrentDragon.CurrentPercXP; }
	}

	public float XPNeededForNextLevel
	{
		// For example, m_LevelXP[level] = 100 with 70 XP gives 30; it goes negative once XP passes
		// the threshold before the level-up is applied.
		get{ return m_LevelXP[CurrentDragon.CurrentLevel] - CurrentDragon.m_CurrentXP; }
	}

	public void AddXP(int i_XP)
	{
		// The XP is added first and CheckLevelUp runs before listeners get the new fraction. Every
		// call then saves all data.
		CurrentDragon.m_CurrentXP += i_XP;
		CheckLevelUp();
		
		if(m_OnXPChange != null)
			m_OnXPChange(CurrentPercXP);
		SaveGameManager.Instance.SaveAllData();
	}

	/// <summary>
	/// Plays the full-level sound whenever XP reaches the current threshold, but queues a level-up
	/// only in Nurture and never queues the same target level twice. With m_LevelXP[2] = 100 and
	/// 120 XP, level 3 is queued.
	/// </summary>
	private void CheckLevelUp()
	{
		if(CurrentDragon.m_CurrentXP >= m_LevelXP[CurrentDragon.CurrentLevel])
		{
			Singleton<DRAVATRO_Audio.AudioManager>.Instance.Play(DRAVATRO_Audio.AudioID_Global.ui_level_full, null);
			if(Gameflow.Instance.CurrentState == Gameflow.GameState.Nurture)
			{
				if(!CurrentDragon.m_LevelUps.Contains(CurrentDragon.CurrentLevel + 1))
				{
					CurrentDragon.m_LevelUps.Add(CurrentDragon.CurrentLevel + 1);
				}
			}
		}
	}

	public void CompleteLevelUp()
	{
		if(CurrentDragon.m_LevelUps.Count > 0)
		{
			// Carries surplus XP into the next level, e.g. 120 - 100 leaves 20 at level 3. The
			// following CheckLevelUp then tests that 20 against m_LevelXP[3], so one large gain
			// can queue further levels.
			CurrentDragon.m_CurrentXP -= m_LevelXP[CurrentDragon.CurrentLevel];
			CurrentDragon.CurrentLevel++;
			CurrentDragon.m_LevelUps.RemoveAt(0);

			CheckLevelUp();
			if(m_OnLevelChange != null) m_OnLevelChange(CurrentDragon.CurrentLevel);
			// show special FX if max level and unlock Raft if not available
			if (CurrentDragon.CurrentLevel >= 9)
			{
				// adding tutorial for raft completion
				Singleton<TutorialManager>.Instance.EnterLevelMax();

				// Specific Raft VFX logic Max Level && HUD is ON
				CurrentDragon.m_RaftIsNew = true;
				if (DRAVATRO_LayerWindow.WindowManager.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.HUDWindow) != null)
				{
					HUDWindow.Instance.ActivateMaxLevelFX();
					HUDWindow.Instance.ActivateNewItemFX();
				}
			}

			LockInput.ClearAll();

			//Upsight
			string UpDragon = Singleton<DragonManager>.Instance.CurrentDragon.m_DragonID.ToString().ToLower();
			// The one-based level for the event name, while the "Level" parameter sends the
			// zero-based CurrentLevel; reaching zero-based level 4 gives UpLevel 5 and fires the
			// extra event.
			int UpLevel = CurrentDragon.CurrentLevel + 1;
			string UpName = "economy.Progression";
			var UpParameters = new Dictionary<string, object>() {
				{"dragon", UpDragon},
				{"Level", CurrentDragon.CurrentLevel.ToString()}
			};

			Upsight.recordCustomEvent (UpName, UpParameters);
			if (UpLevel == 5 || UpLevel == 10)
			{
				string UpNameSub = string.Empty;
				Dictionary<string,object> UpParams = new Dictionary<string, object>() { };
				UpNameSub = "economy.Progression." + UpDragon + "_Level" + UpLevel;
				Upsight.recordCustomEvent(UpNameSub, UpParams);			
			}
		}
	}

	public bool WillCauseLevelUp(int i_XP)
	{
		// The same threshold test as CheckLevelUp, with no side effects.
		return (CurrentDragon.m_CurrentXP + i_XP >= m_LevelXP[CurrentDragon.CurrentLevel]);
	}

	public void SpawnXP(int i_XP)
	{
		SpawnXP(i_XP, CurrentDragon.m_DragonID);
	}

	/// <summary>
	/// Orbs appear at once only when in Nurture and i_Dragon is the current dragon. Otherwise they
	/// are banked on that dragon's record, which GetDragonInfo returns as null for a locked dragon,
	/// so i_Dragon must be unlocked.
	/// </summary>
	public void SpawnXP(int i_XP, DragonID i_Dragon)
	{
		if(Gameflow.Instance.CurrentState == Gameflow.GameState.Nurture && CurrentDragon.m_DragonID == i_Dragon)
		{
			Dragon.Instance.SpawnCollectables(Collectable.Type.Orb, i_XP);
		}
		else
		{	
			DragonInfo l_Info = GetDragonInfo(i_Dragon);
			l_Info.m_XPToSpawn += i_XP;
		}
	}
	
	public bool IsItemEquipped(string i_UniqueID)
	{
		foreach(string l_EquippedID in CurrentDragon.m_EquippedItems)
		{
			if(l_EquippedID == i_UniqueID)
			{
				return true;
			}
		}
		return false;
	}	

	/// <summary>
	/// Keeps one equipped fashion item per FashionID type by first removing any item of the same
	/// type. Equipping also clears the item's new mark.
	/// </summary>
	public void EquipItem(FashionDatas.Data i_Data)
	{
		FashionDatas.Data l_Unequip = GetItemEquip(i_Data.m_Type);
		if(l_Unequip != null)
		{
			UnequipItem(l_Unequip);
		}
		CurrentDragon.AddEquipped(i_Data.m_UniqueID);

		if(Dragon.Exists())
		{
			Dragon.Instance.EquipItem(i_Data);
		}

		if(m_NewFashionItems.Contains(i_Data.m_UniqueID))
		{
			m_NewFashionItems.Remove(i_Data.m_UniqueID);
		}
	}
	
	public FashionDatas.Data GetItemEquip(FashionID i_Type)
	{
		foreach(string l_EquippedID in CurrentDragon.m_EquippedItems)
		{
			// Every equipped id must resolve in m_FashionData, because l_Data is used without a
			// null check.
			FashionDatas.Data l_Data = m_FashionData.GetData(l_EquippedID);
			if(l_Data.m_Type == i_Type)
			{
				return l_Data;
			}
		}
		return null;
	}
	
	public void UnequipItem(FashionDatas.Data i_Data)
	{
		CurrentDragon.RemoveEquipped(i_Data.m_UniqueID);
		
		if(Dragon.Exists())
		{
			Dragon.Instance.UnequipItem(i_Data);
		}
	}
	
	public bool IsItemBought(string i_UniqueID)
	{
		return m_BoughtItems.Contains(i_UniqueID);
	}

	/// <summary>
	/// Adds the id at most once to each list; i_SetAsNew also marks it as new for the UI.
	/// </summary>
	public void BuyItem(string i_UniqueID, bool i_SetAsNew = false)
	{
		if(!m_BoughtItems.Contains(i_UniqueID))
		{
			m_BoughtItems.Add(i_UniqueID);
		}
		if(i_SetAsNew && !m_NewFashionItems.Contains(i_UniqueID))
		{
			m_NewFashionItems.Add(i_UniqueID);
		}
	}
	
	/// <summary>
	/// Returns the first bought Feet, Tail or Neck item owned by the dragon. Failing that, it
	/// returns the dragon's Tattoos item at position 0 whether bought or not, and null if neither
	/// exists.
	/// </summary>
	public FashionDatas.Data GetTutoItem(DragonID i_ID)
	{
		FashionDatas.Data l_Data = null;

		foreach(string l_UniqueID in m_BoughtItems)
		{
			l_Data = m_FashionData.GetData(l_UniqueID);

			if(l_Data.m_Owner == i_ID)
			{
				if(l_Data.m_Type == FashionID.Feet || l_Data.m_Type == FashionID.Tail || l_Data.m_Type == FashionID.Neck)
				{
					return l_Data;
				}
			}
		}

		foreach(FashionDatas.Data l_FashionData in Singleton<DragonManager>.Instance.FashionData.m_Fashions)
		{
			if(l_FashionData.m_Owner == i_ID)
			{
				if(l_FashionData.m_Type == FashionID.Tattoos && l_FashionData.m_FashionPosition == 0)
				{
					return l_FashionData;
				}
			}
		}
		return null;
	}
	#endregion

	#region Landscaping Items
	public bool IsItemLandscapingEquipped(string i_UniqueID)
	{
		return CurrentDragon.m_EquippedLandscaping.Contains(i_UniqueID);
	}

	/// <summary>
	/// Unlike EquipItem, nothing of the same zone is removed here, and LandscapingRefs.Instance
	/// must exist.
	/// </summary>
	public void EquipLandscapingItem(LandscapingDatas.Data i_Data)
	{
		CurrentDragon.AddEquippedLandscaping(i_Data.m_UniqueID);

		LandscapingRefs.Instance.m_Landscaping.EquipItem(i_Data);

		if(m_NewLandscapingItems.Contains(i_Data.m_UniqueID))
		{
			m_NewLandscapingItems.Remove(i_Data.m_UniqueID);
		}
	}
	
	public void UnequipLandscapingItem(LandscapingDatas.Data i_Data)
	{
		CurrentDragon.RemoveEquippedLandscaping(i_Data.m_UniqueID);

		LandscapingRefs.Instance.m_Landscaping.UnequipItem(i_Data);
	}

	public void UnequipLandscapingItem(string i_UniqueID)
	{
		UnequipLandscapingItem(LandscapingData.GetData(i_UniqueID));
	}

	public bool IsItemLandscapingBought(string i_UniqueID)
	{
		foreach(string l_UniqueID in m_BoughtLandscaping)
		{
			if(l_UniqueID == i_UniqueID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A landscaping item is marked as new only on its first purchase.
	/// </summary>
	public void BuyLandscapingItem(string i_UniqueID)
	{
		if(!m_BoughtLandscaping.Contains(i_UniqueID))
		{
			m_BoughtLandscaping.Add(i_UniqueID);
			m_NewLandscapingItems.Add(i_UniqueID);
		}
	}

	/// <summary>
	/// Returns the id of the first equipped landscaping item in i_Zone, or an empty string.
	/// Scanning stops at the first id with no data entry.
	/// </summary>
	public string GetZoneItemEquipped(int i_Zone)
	{
		string l_Return = string.Empty;
		foreach(string l_UniqueID in CurrentDragon.m_EquippedLandscaping)
		{
			LandscapingDatas.Data l_Data = LandscapingData.GetData(l_UniqueID);
			if(l_Data == null)
				break;

			if(l_Data.m_Zone == i_Zone)
			{
				l_Return = l_UniqueID;
				break;
			}
		}
		return l_Return;
	}
	#endregion

	#region Unlock Dragon
	public int DragonsUnlocked()
	{
		return m_DragonInfos.Count;
	}

	public bool UnlockDragon(DragonID i_DragonID)
	{
		if(GetDragonInfo(i_DragonID) == null)
		{
			DragonInfo l_DragonInfo = new DragonInfo();
			l_DragonInfo.m_DragonID = i_DragonID;
			m_DragonInfos.Add(l_DragonInfo);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only dragons flagged m_IncludeInBuild count, so data entries left out of the build cannot
	/// block this.
	/// </summary>
	public bool AllDragonUnlock()
	{
		bool l_Return = true;
		foreach(DragonDatas.Data l_Data in DragonData.m_Dragons)
		{
			if(l_Data.m_IncludeInBuild && !IsDragonUnlocked(l_Data.m_ID))
			{
				l_Return = false;
				break;
			}
		}
		return l_Return;
	}

	public bool IsDragonUnlocked(DragonID i_DragonID)
	{
		return GetDragonInfo(i_DragonID) != null;
	}

	public bool HasDragonHatched(DragonID i_DragonID)
	{
		DragonInfo l_Info = GetDragonInfo(i_DragonID);
		return l_Info != null && l_Info.m_Hatched == true;
	}

	/// <summary>
	/// A linear search that returns null when the dragon is not unlocked. Many callers rely on this
	/// null as the locked test.
	/// </summary>
	public DragonInfo GetDragonInfo(DragonID i_DragonID)
	{
		foreach(DragonInfo l_Info in m_DragonInfos)
		{
			if(l_Info.m_DragonID == i_DragonID)
			{
				return l_Info;
			}
		}
		return null;
	}
	
	public int GetDragonOrder(DragonID i_ID)
	{
		for(int i=0; i < m_OrderMenu.Length; ++i)
		{
			if(i_ID == m_OrderMenu[i])
			{
				return i;
			}
		}
		// An id missing from m_OrderMenu gets 0, the same as the first entry.
		return 0;
	}
	
	public DragonID GetDragonID(int i_OrderPos)
	{
		// An index outside m_OrderMenu throws IndexOutOfRangeException.
		return m_OrderMenu[i_OrderPos]; 
	}

	#endregion

	#region Packs
	/// <summary>
	/// Returns true only when the pack is newly added. Its items are processed on every call:
	/// fashion items with no owner or a zero shop price are bought and marked new, and the pack's
	/// landscaping items are only marked new, not bought.
	/// </summary>
	public bool BuyPack(string i_pack)
	{
		bool l_Bought = false;
		if(!m_Packs.Contains(i_pack))
		{
			m_Packs.Add(i_pack);
			l_Bought = true;
		}
		
		//try adding their items
		foreach(FashionDatas.Data l_Data in m_FashionData.m_Fashions)
		{
			if(l_Data.m_Pack.ToString() == i_pack)
			{
				// Add items without an owner, and free ones
				if (!l_Data.m_HasOwner || (m_FashionData.GetShopInfo(l_Data.m_Type,l_Data.m_FashionPosition).m_Price == 0))
					BuyItem(l_Data.m_UniqueID, true);
			}
		}
		
		//try adding their widgets
		foreach(LandscapingDatas.Data l_Data in m_LandscapingData.m_Landscapings)
		{
			if(l_Data.m_Pack.ToString () == i_pack)
			{
				m_NewLandscapingItems.Add(l_Data.m_UniqueID);
			}
		}
		return l_Bought;
	}

	public bool PackActive(string i_pack)
	{
		if(m_Packs.Contains(i_pack))
		{
			return true;
		}
		return false;
	}
	#endregion
}
