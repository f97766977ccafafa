/*
 * True unless Unity reports no network route; no server is contacted.
 */
using UnityEngine;

public static class Utilities
{
	public static bool CheckIfInternetConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
