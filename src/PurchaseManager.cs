using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Billing;

/// <summary>
/// In-app purchases through the app store (here the store stand-in, whose products are the shop
/// ids of Data/ShopData). Answers come back from Update, never inside the request, as a store's do.
/// </summary>
public class PurchaseManager : Singleton<PurchaseManager>
{
	public enum OPERATION_STATE
	{
		DONE,
		FAILED,
		CANCELLED,
	}

	public delegate void OperationCallback(OPERATION_STATE i_State, string i_Information, string i_SndMsg);

	public class ProductInformation
	{
		private string m_Name;
		private float m_Price;

		public ProductInformation(string i_Name, float i_Price)
		{
			m_Name = i_Name;
			m_Price = i_Price;
		}

		public string GetName() { return m_Name; }
		public float GetPrice() { return m_Price; }
		public string GetCurrencyCode() { return "USD"; }
		public string GetFormattedPrice() { return "$" + m_Price.ToString("0.00", CultureInfo.InvariantCulture); }
	}

	public class PurchaseInformation
	{
		private ProductInformation m_Product;
		private string m_JSON;

		public PurchaseInformation(ProductInformation i_Product, string i_JSON)
		{
			m_Product = i_Product;
			m_JSON = i_JSON;
		}

		public ProductInformation GetAssociatedProduct() { return m_Product; }
		public int GetResponseCode() { return Store.RESPONSE_OK; }
		public string GetJSON() { return m_JSON; }
		// The stand-in store signs nothing.
		public string GetSignature() { return string.Empty; }
	}

	private Dictionary<string, PurchaseInformation> m_Purchases = new Dictionary<string, PurchaseInformation>();
	private Dictionary<string, object> m_LastFailed = new Dictionary<string, object>();
	private Action m_Answer = null;

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();

		// The shop data holds no money prices, so each kind of product gets a fixed one.
		ShopDatas l_Data = Resources.Load<ShopDatas>("Data/ShopData");
		foreach (ShopDatas.DragonData l_Item in l_Data.m_Dragons) Store.AddProduct(l_Item.m_ShopID, 2.99f);
		foreach (ShopDatas.PackData l_Item in l_Data.m_Items) Store.AddProduct(l_Item.m_ShopID, 1.99f);
		foreach (ShopDatas.MultipleItemData l_Item in l_Data.m_MultipleItems) Store.AddProduct(l_Item.m_ShopID, 4.99f);
		foreach (ShopDatas.GemData l_Item in l_Data.m_Gems) Store.AddProduct(l_Item.m_ShopID, 0.99f);
	}

	void Update()
	{
		if (m_Answer != null)
		{
			Action l_Answer = m_Answer;
			m_Answer = null;
			l_Answer();
		}
	}

	public bool IsBusy()
	{
		return m_Answer != null;
	}

	/// <summary>
	/// Purchases the store took but the game has not granted yet: the store stand-in keeps none.
	/// </summary>
	public bool HasPendingTransactions()
	{
		return false;
	}

	public bool ProcessPendingTransactions(OperationCallback i_Callback)
	{
		return false;
	}

	public bool Purchase(string i_ProductID, int i_Quantity, OperationCallback i_Callback)
	{
		if (IsBusy())
		{
			return false;
		}

		int l_Response;
		string l_Order = Store.Buy(i_ProductID, out l_Response);
		if (l_Order != null)
		{
			string l_JSON = "{\"orderId\":\"" + l_Order + "\",\"productId\":\"" + i_ProductID + "\",\"purchaseState\":0,\"quantity\":" + i_Quantity + "}";
			m_Purchases[l_Order] = new PurchaseInformation(GetProductInformationByName(i_ProductID, false), l_JSON);
			Debuger.Log("[store] purchase " + i_ProductID + ": paid, " + l_Order);
			Answer(i_Callback, OPERATION_STATE.DONE, l_Order);
		}
		else
		{
			m_LastFailed = new Dictionary<string, object> { { "Response", l_Response }, { "JSON", string.Empty }, { "Signature", string.Empty } };
			Debuger.Log("[store] purchase " + i_ProductID + ": not paid, response " + l_Response);
			Answer(i_Callback, OPERATION_STATE.FAILED, "response: " + l_Response);
		}
		return true;
	}

	/// <summary>
	/// Answers DONE with the restored product ids joined by ';'.
	/// </summary>
	public bool RestoreTransactions(OperationCallback i_Callback)
	{
		if (IsBusy())
		{
			return false;
		}

		string l_Restored = string.Join(";", Store.Restore());
		Debuger.Log("[store] restore: " + (l_Restored.Length > 0 ? l_Restored : "nothing"));
		Answer(i_Callback, OPERATION_STATE.DONE, l_Restored);
		return true;
	}

	/// <summary>
	/// The transaction behind a DONE purchase's information, else null.
	/// </summary>
	public PurchaseInformation GetPurchaseInformation(string i_Information)
	{
		PurchaseInformation l_Info;
		return (i_Information != null && m_Purchases.TryGetValue(i_Information, out l_Info)) ? l_Info : null;
	}

	/// <summary>
	/// Null for a product the store does not sell. i_Refresh is not needed: the catalogue is fixed.
	/// </summary>
	public ProductInformation GetProductInformationByName(string i_Name, bool i_Refresh)
	{
		float l_Price;
		return (i_Name != null && Store.TryGetPrice(i_Name, out l_Price)) ? new ProductInformation(i_Name, l_Price) : null;
	}

	public Dictionary<string, object> GetLastFailedTransactionInfo()
	{
		return m_LastFailed;
	}

	private void Answer(OperationCallback i_Callback, OPERATION_STATE i_State, string i_Information)
	{
		m_Answer = () =>
		{
			if (i_Callback != null)
			{
				i_Callback(i_State, i_Information, string.Empty);
			}
		};
	}
}
