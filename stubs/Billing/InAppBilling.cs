// Stand-in for the store's billing service: it can't be reached here, so a purchase answers unpaid.
// Only a test's own call may set Paid.
using UnityEngine;

public static class InAppBilling
{
	public static bool Paid;

	public static bool Purchase (string productId)
	{
		Debug.Log("Billing: " + productId + (Paid ? " paid" : " not paid"));
		return Paid;
	}
}
