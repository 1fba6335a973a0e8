/*
 * Runs the flight minigame: an endless row of pooled chunks kept ahead of the dragon, plus a speed
 * that rises with progress and drops inside clouds. Start builds the chunk parent, the cloud
 * effect and the HUD with pause disabled. StartGameWait unlocks play after the flight tutorial.
 * Update builds chunks only after the dragon calls RegisterDragon, and FlightDragon reports clouds
 * through EnterCloud and ExitCloud.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlightGame : BaseTraining<FlightGame>
{
	// Set in Editor
	[Header("Flight Game")]
	[Tag]
	public string m_CollectableTag = string.Empty;
	[Tag]
	public string m_CloudTag = string.Empty;

	public float m_GameSpeedStart = 15.0f;
	public float m_GameSpeedEnd = 30.0f;
	public float m_DragonLateralSpeed = 10.0f;
	public float m_DragonHeadingSpeed = 5.0f;
	public float m_DragonHeadingStraightSpeed = 5.0f;
	public float m_CloudSpeedRatio = 0.75f;

	public AnimationCurve m_SpeedCurve = null;

	public ResourcesAsset m_CloudFXAsset = null;	

	// Local cache
	bool m_CanPlayVO = true;

	bool m_GameStarted = false;

	List<Transform> m_CurrentChunks = new List<Transform>();

	Transform m_ChunkParent = null;

	Transform m_Dragon = null;

	int m_CloudsEntered = 0;
	float m_CurrentSpeedRatio = 1.0f;

	PlayAnimator m_CloudFX = null;

	void Start ()
	{
		m_ChunkParent = new GameObject("Chunk Parent").transform;
		// The camera follows 15 units in front of the dragon's depth by default, so adding the
		// offset's z places the chunks on the dragon's plane.
		m_ChunkParent.position = FlightCamera.Instance.transform.position + Vector3.forward * FlightCamera.Instance.m_DragonOffset.z;

		m_CloudFX = m_CloudFXAsset.Instantiate().GetComponent<PlayAnimator>();
		m_CloudFX.GetComponent<FashionItemAura>().AddInBone(Singleton<Dragon>.Instance.transform);

		m_GameStarted = false;
		
		Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.AddWindow(DRAVATRO_LayerWindow.WindowID.ID.FlightHUDWindow, null);
		FlightHUDWindow l_HUD = (FlightHUDWindow)Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.FlightHUDWindow);
		l_HUD.m_ButtonPause.GetComponent<EventButton> ().disabled = true;
		
	}

	protected override IEnumerator StartGameWait ()
	{
		// After a one-second pause this polls every 0.1 s until the tutorial leaves its Flight
		// state, then starts the game and enables pause.
		yield return new WaitForSeconds(1.0f);

		while(Singleton<TutorialManager>.Instance.m_CurrentState == TutorialState.Flight)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		m_GameStarted = true;
		FlightHUDWindow l_HUD = (FlightHUDWindow)Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.FlightHUDWindow);
		l_HUD.PlayIn();
		l_HUD.m_ButtonPause.GetComponent<EventButton> ().disabled = false;
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		if(m_CloudFX != null)
		{
			Destroy(m_CloudFX.gameObject);
		}
	}

	protected override void Update ()
	{
		if(m_GameStarted && m_Dragon != null)
		{
			base.Update ();

			// Keeps seven chunks alive, and each new one sits flush against the previous one. A
			// last chunk at x 50 with width 20 and a new chunk of width 10 gives 50 + 10 + 5 = 65.
			while(m_CurrentChunks.Count < 7)
			{
				GameObject l_GO = Singleton<PoolManager>.Instance.GetObjectForType(RandomChunk(Difficulty.None), false);
				l_GO.transform.SetParent(m_ChunkParent);

				if(m_CurrentChunks.Count > 0)
				{
					FlightChunk l_Right = l_GO.GetComponent<FlightChunk>();
					FlightChunk l_Left = m_CurrentChunks[m_CurrentChunks.Count - 1].GetComponent<FlightChunk>();
					l_Right.transform.position = l_Left.transform.position + Vector3.right * l_Left.m_Bounds.x / 2.0f + Vector3.right * l_Right.m_Bounds.x / 2.0f;
				}
				else
				{
					Vector3 l_Pos = FlightCamera.Instance.GetStartingPos();
					l_Pos.x = m_Dragon.position.x + 10.0f;
					l_GO.transform.position = l_Pos;
				}

				// Init runs after positioning because it times each marker from its world x.
				l_GO.GetComponent<FlightChunk>().Init();
				
				m_CurrentChunks.Add(l_GO.transform);
			}

			if(m_CurrentChunks.Count > 0 && m_Dragon != null)
			{
				// At most one chunk leaves per frame, once its centre is more than 10 units behind
				// the dragon.
				if(m_CurrentChunks[0].position.x < m_Dragon.position.x - 10.0f)
				{
					Singleton<PoolManager>.Instance.PoolObject(m_CurrentChunks[0].gameObject);
					m_CurrentChunks.RemoveAt(0);
				}
			}
		}

		// This runs even before the game starts. Any open cloud snaps the ratio to
		// m_CloudSpeedRatio, and leaving all clouds eases it back toward 1.
		if(m_CloudsEntered > 0)
		{
			m_CurrentSpeedRatio = m_CloudSpeedRatio;

		}
		else
		{
			m_CurrentSpeedRatio = Mathf.Lerp(m_CurrentSpeedRatio, 1.0f, 5.0f * Time.deltaTime);
		}
	}
	
	public void RegisterDragon (Transform i_Dragon)
	{
		m_Dragon = i_Dragon;
	}

	// Getters //

	public float CurrentSpeed ()
	{
		// Mathf.Lerp clamps t to 0..1. With the defaults and a curve value of 0.5 this gives 22.5,
		// or 16.875 inside a cloud at ratio 0.75.
		return Mathf.Lerp(m_GameSpeedStart, m_GameSpeedEnd, m_SpeedCurve.Evaluate(GetProgress()))  * m_CurrentSpeedRatio;
	}

	public float CurrentSpeedRatio ()
	{
		return m_CurrentSpeedRatio;
	}
	
	public float DragonPosition ()
	{
		if(m_Dragon != null)
		{
			return m_Dragon.position.x;
		}

		return 0.0f;
	}

	public void EnterCloud ()
	{
		// The counter allows overlapping clouds, so the effect and voice start only on the first
		// entry. The voice plays at most once per 5 s through CanPlayVODelay, while the hit sound
		// plays on every entry.
		if(m_CloudsEntered <= 0)
		{
			m_CloudsEntered = 0;
			m_CloudFX.PlayIn();

			if(m_CanPlayVO)
			{
				Singleton<VOManager>.Instance.Play(DRAVATRO_Audio.AudioID_Global.id_Flight);
				m_CanPlayVO = false;
				Invoke("CanPlayVODelay",5f); 
			}
		}

		Singleton<DRAVATRO_Audio.AudioManager>.Instance.Play(DRAVATRO_Audio.AudioID_Global.mg_hit_cloud);
		m_CloudsEntered++;
	}

	public void ExitCloud ()
	{
		m_CloudsEntered--;

		if(m_CloudsEntered <= 0)
		{
			m_CloudFX.PlayOut();
		}
	}

	void CanPlayVODelay()
	{
		m_CanPlayVO = true;
	}
}
