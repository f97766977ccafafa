/*
 * Hooks this object's Button to a handler that only prints a console message; no leaderboard
 * opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLeaderboard : MonoBehaviour 
{

	void Awake () 
	{
		GetComponent<Button>().onClick.AddListener(OnClickedOpenLeaderboard);
	}
	public void OnClickedOpenLeaderboard()
	{
		print("OnClickedOpenLeaderboard : works only on mobile (iOS & Android), with Very Simple Leaderboard : http://u3d.as/qxf");
	}

}
