// Stand-in for the publisher's ad helper showad (ad service, not available here): prints that an ad would show.
using UnityEngine;

#pragma warning disable CS8981 // the callers name it in lower case

public static class showad {
	public static void showadnow() {
		Debug.Log("[ad] an ad would show here");
	}
}
