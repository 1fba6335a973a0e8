using ChartboostSDK;

/// <summary>
/// The game's side of the Chartboost ads SDK: starts it, then shows ads at named locations.
/// </summary>
public class ChartBoostManager : Singleton<ChartBoostManager>
{
	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
		Chartboost.Create();
	}

	public void ShowInterstitial(string i_Location)
	{
		Chartboost.showInterstitial(CBLocation.locationFromName(i_Location));
	}

	public void ShowMoreApps(string i_Location)
	{
		Chartboost.showMoreApps(CBLocation.locationFromName(i_Location));
	}
}
