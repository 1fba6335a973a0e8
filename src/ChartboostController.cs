/*
 * Shows Chartboost interstitials when the game moves between certain states, and runs a caller's
 * callback once the ad closes or fails to load. Awake subscribes to initialization. ShowAd does
 * nothing until initialization has succeeded, and Initialized wires up the age-gate, dismiss and
 * fail handlers. ShowAd picks a location string from the next and previous states and stores the
 * callback. FinishAd runs that callback once and then clears it.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostController : Singleton<ChartboostController>
{
	public delegate void Callback();
	public Callback m_AdCompleted;

	bool m_Initialized = false;
	
	public override void Awake()
	{
		base.Awake();

		Chartboost.didInitialize += Initialized;
	}

	void Initialized( bool _success )
	{
		m_Initialized = _success;

		// Show an age gate before Chartboost sends a network request
        Chartboost.setShouldPauseClickForConfirmation(true);
        // The click pause hands off to AgeGatePopup, and its result goes back to Chartboost
        // through CompletedAgeGate.
        Chartboost.didPauseClickForConfirmation += ShowAgeGate;

		//Ad Dismissed
		Chartboost.didDismissInterstitial += AdDismissed;
		Chartboost.didFailToLoadInterstitial += AdFailed;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		
		Chartboost.didInitialize -= Initialized;
		Chartboost.didPauseClickForConfirmation -= ShowAgeGate;
		Chartboost.didDismissInterstitial -= AdDismissed;
		Chartboost.didFailToLoadInterstitial -= AdFailed;
	}

	void ShowAgeGate()
	{
		AgeGatePopup.LoadPopup( CompletedAgeGate );
	}

	void CompletedAgeGate( bool _success )
	{
		Chartboost.didPassAgeGate( _success );
	}

	public void ShowAd( Gameflow.GameState _nextState, Gameflow.GameState _lastState, Callback _adCompleted )
	{
		// After these early returns, or when no location below matches, _adCompleted is never
		// called.
		if( m_Initialized == false )
			return;

		if( Singleton<TutorialManager>.Instance.InTutorial() )
			return;

		switch( _nextState )
		{
		case Gameflow.GameState.Nurture:
			// Leaving Fashion, Landscaping, Breath, Flight or Shop for Nurture shows an ad only
			// once the current dragon has hatched.
			if( Singleton<DragonManager>.Instance.CurrentDragon.m_Hatched )
			{
				if( _lastState == Gameflow.GameState.Fashion )
				{
					ShowAd( "Exit_Fashion", _adCompleted );
				}
				else if( _lastState == Gameflow.GameState.Landscaping )
				{
					ShowAd( "Exit_Decorating", _adCompleted );
				}
				else if( _lastState == Gameflow.GameState.Breath )
				{
					ShowAd( "Exit_Breath", _adCompleted );
				}
				else if( _lastState == Gameflow.GameState.Flight )
				{
					ShowAd( "Exit_Flight", _adCompleted );
				}
				else if( _lastState == Gameflow.GameState.Shop )
				{
					ShowAd( "Exit_Store", _adCompleted );
				}
			}
			break;
			
		case Gameflow.GameState.MainMenu:
			if ( _lastState == Gameflow.GameState.Loading || _lastState == Gameflow.GameState.Shop)
			{
				ShowAd( "ReturnTo_DragonSelector", _adCompleted );
			}
			break;
			
		default:
			if( _lastState == Gameflow.GameState.Shop )
			{
				ShowAd( "Exit_Store", _adCompleted );
			}
			break;
		}
	}

	/// <summary>
	/// The callback is stored and run by FinishAd once the interstitial is dismissed or fails to
	/// load.
	/// </summary>
	void ShowAd( string _location, Callback _callback )
	{
		// This overwrites any callback still pending from an earlier ad.
		m_AdCompleted = _callback;
		Singleton<ChartBoostManager>.Instance.ShowInterstitial( _location );
	}
	
	void AdDismissed( CBLocation _location )
	{
		FinishAd();
	}

	void AdFailed( CBLocation _location, CBImpressionError _error )
	{
		FinishAd();
	}

	void FinishAd()
	{
		if( m_AdCompleted != null )
		{
			m_AdCompleted();
			// Clearing it after the call means a later dismiss or fail event cannot run the same
			// callback again.
			m_AdCompleted = null;
		}
	}
}
