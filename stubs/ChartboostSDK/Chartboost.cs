// Stands in for the Chartboost ads SDK: it initialises, shows no ad and prints what was asked; the host clicks an ad with "send Chartboost ClickAd".
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBImpressionError
	{
		Internal,
		NetworkFailure,
		NoAdFound
	}

	public class CBLocation
	{
		readonly string m_Name;

		CBLocation(string i_Name)
		{
			m_Name = i_Name;
		}

		public static CBLocation locationFromName(string name)
		{
			return new CBLocation(name);
		}

		public override string ToString()
		{
			return m_Name;
		}
	}

	public class Chartboost : MonoBehaviour
	{
		public static event Action<bool> didInitialize;
		public static event Action didPauseClickForConfirmation;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

		static Chartboost s_Instance;
		static bool s_PauseClick;

		public static Chartboost Create()
		{
			if (s_Instance == null)
			{
				GameObject l_Object = new GameObject("Chartboost");
				DontDestroyOnLoad(l_Object);
				s_Instance = l_Object.AddComponent<Chartboost>();
			}
			return s_Instance;
		}

		void Start()
		{
			Console.WriteLine("[chartboost] initialized");
			didInitialize?.Invoke(true);
		}

		public static void setShouldPauseClickForConfirmation(bool shouldPause)
		{
			s_PauseClick = shouldPause;
		}

		/// <summary>
		/// This stub never shows an ad: each call prints and at once raises
		/// didFailToLoadInterstitial with NoAdFound, whereas the real SDK can show one and later
		/// raise didDismissInterstitial.
		/// </summary>
		public static void showInterstitial(CBLocation location)
		{
			Console.WriteLine("[chartboost] showInterstitial " + location + ": no ad");
			didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
		}

		public static void showMoreApps(CBLocation location)
		{
			Console.WriteLine("[chartboost] showMoreApps " + location);
		}

		public static void didPassAgeGate(bool pass)
		{
			Console.WriteLine("[chartboost] age gate " + (pass ? "passed: the click goes on" : "failed: the click is dropped"));
		}

		// The host's simulated ad click.
		void ClickAd()
		{
			if (s_PauseClick && didPauseClickForConfirmation != null)
			{
				Console.WriteLine("[chartboost] click paused for confirmation");
				didPauseClickForConfirmation();
			}
			else
			{
				Console.WriteLine("[chartboost] click goes on");
			}
		}
	}
}
