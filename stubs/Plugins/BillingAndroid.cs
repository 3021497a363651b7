// Stands in for the Android in-app billing plug-in behind StoreManager: the store's prices and its answers to purchases.
using System;
using System.Collections.Generic;

public static class BillingAndroid
{
	// The store's price list by product id.
	static readonly Dictionary<string, string> prices = new Dictionary<string, string> {
		{ "GoldPack1", "$0.99" }, { "GoldPack2", "$4.99" }, { "GoldPack3", "$19.99" },
		{ "VipPack1", "$0.99" }, { "VipPack2", "$9.99" }, { "VipPack3", "$29.99" }
	};

	// Product ids asked for, in order.
	public static readonly List<string> purchaseRequests = new List<string>();

	static bool answerNextPaid;

	// For tests only: the next purchase request is answered paid.
	public static void AnswerNextPurchasePaid()
	{
		answerNextPaid = true;
	}

	public static string GetPrice(string productId)
	{
		string price;
		prices.TryGetValue(productId, out price);
		return price;
	}

	// Answers at once through answered(productId, paid): unpaid, as a cancelled payment, unless a
	// test asked for a paid answer.
	public static void Purchase(string productId, Action<string, bool> answered)
	{
		purchaseRequests.Add(productId);
		bool paid = answerNextPaid;
		answerNextPaid = false;
		answered(productId, paid);
	}
}
