using DRAVATRO_LayerWindow;

/// <summary>
/// Shown by ShopManager while a purchase or restore is pending; ShopManager removes it when the
/// store answers. It also closes by itself once the store is no longer busy, in case the answer
/// came before it was added. Back is swallowed meanwhile.
/// </summary>
public class WaitPopup : Window
{
	protected override void WindowIdle()
	{
		base.WindowIdle();
		if (!Singleton<PurchaseManager>.Instance.IsBusy())
		{
			Close(false);
		}
	}

	public override bool OnBackButton()
	{
		return true;
	}
}
