// Stand-in for an app-store billing service (in-app purchases; not available here): every purchase answers unpaid, unless a test's own call sets answerPaid.
using UnityEngine;

public static class Billing {
	// Set only by a test; back to false on Host.Reset.
	public static bool answerPaid = false;

	static Billing() {
		Host.Resetting += () => answerPaid = false;
	}

	public static bool Purchase(string productId) {
		Debug.Log("Billing: " + productId + (answerPaid ? " paid" : " not paid"));
		return answerPaid;
	}
}
