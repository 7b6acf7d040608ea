// Stand-in for the app store's rating prompt, which is not part of this build: it only logs the request.
using UnityEngine;

/// <summary>
/// Asks the player to rate the game in the store.
/// </summary>
public class RateApp
{
	public static void RateThisApp()
	{
		Debug.Log("RateApp: rating prompt requested");
	}
}
