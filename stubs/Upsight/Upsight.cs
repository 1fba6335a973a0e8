// Stands in for the Upsight analytics SDK: each record call prints the event and its properties.
using System;
using System.Collections.Generic;
using System.Linq;

public enum UpsightPurchaseResolution
{
	kUpsightPurchaseResolutionCancel,
	kUpsightPurchaseResolutionPurchase
}

public static class Upsight
{
	public static void recordCustomEvent(string eventName, Dictionary<string, object> properties = null)
	{
		Print(eventName, properties);
	}

	public static void recordMonetizationEvent(float totalPrice, string currency, UpsightPurchaseResolution resolution, string product, float price, int quantity, Dictionary<string, object> properties = null)
	{
		Print("monetization product=" + product + " price=" + price + " quantity=" + quantity + " total=" + totalPrice + " currency=" + currency + " resolution=" + resolution, properties);
	}

	/// <summary>
	/// The purchase data and signature go unused in this stub; the SDK itself records them with the
	/// event.
	/// </summary>
	public static void recordGooglePlayPurchase(int quantity, string currency, float price, float totalPrice, string product, int responseCode, string inAppPurchaseData, string inAppDataSignature, Dictionary<string, object> properties = null)
	{
		Print("googleplay_purchase product=" + product + " price=" + price + " quantity=" + quantity + " total=" + totalPrice + " currency=" + currency + " response=" + responseCode, properties);
	}

	static void Print(string i_Event, Dictionary<string, object> i_Properties)
	{
		string l_Props = i_Properties == null ? "" : string.Join(" ", i_Properties.Select(p => p.Key + "=" + p.Value));
		Console.WriteLine("[upsight] " + i_Event + (l_Props.Length > 0 ? " " + l_Props : ""));
	}
}
