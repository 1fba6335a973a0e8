using System;

/// <summary>
/// Reads the loosely typed values of a store answer (PurchaseManager.GetLastFailedTransactionInfo).
/// </summary>
public static class ResultExtensions
{
	public static int ResultToInt(this object i_Value)
	{
		int l_Result;
		if (i_Value is string)
		{
			return int.TryParse((string)i_Value, out l_Result) ? l_Result : 0;
		}
		return (i_Value is IConvertible) ? Convert.ToInt32(i_Value) : 0;
	}

	public static string ResultToString(this object i_Value)
	{
		return (i_Value != null) ? i_Value.ToString() : string.Empty;
	}
}
