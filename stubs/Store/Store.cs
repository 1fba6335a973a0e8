// Stands in for the app store's billing service (Google Play in-app billing).
using System.Collections.Generic;

namespace Billing
{
	/// <summary>
	/// The store's catalogue and purchases. Nobody pays here: every purchase is answered unpaid and
	/// nothing is restored, unless a test calls PayNextPurchase (nothing in the game or host does).
	/// </summary>
	public static class Store
	{
		// Billing response codes: 0 OK, 4 item unavailable, 6 error (here: not paid).
		public const int RESPONSE_OK = 0;
		public const int RESPONSE_ITEM_UNAVAILABLE = 4;
		public const int RESPONSE_ERROR = 6;

		private static readonly Dictionary<string, float> s_Prices = new Dictionary<string, float>();
		private static readonly List<string> s_Owned = new List<string>();
		private static bool s_PayNext = false;
		private static int s_Orders = 0;

		public static void AddProduct(string productId, float price)
		{
			s_Prices[productId] = price;
		}

		public static bool TryGetPrice(string productId, out float price)
		{
			return s_Prices.TryGetValue(productId, out price);
		}

		/// <summary>
		/// For tests only: the next purchase is paid.
		/// </summary>
		public static void PayNextPurchase()
		{
			s_PayNext = true;
		}

		/// <summary>
		/// Returns the order id of a paid purchase, else null with the response code.
		/// </summary>
		public static string Buy(string productId, out int response)
		{
			if (!s_Prices.ContainsKey(productId))
			{
				response = RESPONSE_ITEM_UNAVAILABLE;
				return null;
			}
			if (!s_PayNext)
			{
				response = RESPONSE_ERROR;
				return null;
			}
			s_PayNext = false;
			if (!s_Owned.Contains(productId))
			{
				s_Owned.Add(productId);
			}
			response = RESPONSE_OK;
			return "order." + (++s_Orders);
		}

		/// <summary>
		/// The products bought (paid) so far.
		/// </summary>
		public static string[] Restore()
		{
			return s_Owned.ToArray();
		}
	}
}
