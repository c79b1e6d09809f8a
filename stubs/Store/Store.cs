// Stand-in for the app store's in-app billing (Google Play): it answers unpaid. A purchase fails on a later frame,
// as the store's dialog would be closed without paying; no setting or key changes that. Only a test's own call to
// PayNextPurchaseForTest can make one purchase come back paid (its receipt still has to pass the server validation).
using System;
using UnityEngine;

public static class Store
{
	static string testReceipt;

	static Store()
	{
		Headless.ResetHooks += () => testReceipt = null;
	}

	public static void Purchase(string productId, Action<string, string> onPaid, Action<string> onFailed)
	{
		string receipt = testReceipt;
		testReceipt = null;
		Console.WriteLine("[Store] purchase " + productId + (receipt != null ? " paid (test)" : " not paid"));
		OutsideServices.Later.Run(0f, () =>
		{
			if (receipt != null) onPaid(receipt, "test-signature");
			else onFailed("Payment not completed");
		});
	}

	/// <summary>No store listing is reachable here, so the store has no localised price text.</summary>
	public static string GetLocalizedPrice(string productId) { return null; }

	/// <summary>For a test only: the next purchase comes back paid with this receipt.</summary>
	public static void PayNextPurchaseForTest(string receipt) { testReceipt = receipt; }
}
