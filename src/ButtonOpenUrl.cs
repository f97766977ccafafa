/*
 * Opens URL in a new browser window through page JavaScript on click, escaping backslashes and
 * quotes so the URL stays inside the quoted string.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonOpenUrl : MonoBehaviour
{
	public string URL = "http://games-studio.example";

	void Start () 
	{
		GetComponent<Button>().onClick.AddListener(OnClickedOpenURL);
	}

	public void OnClickedOpenURL()
	{
		string safeUrl = (URL ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
		Application.ExternalEval("window.open('"+ safeUrl +"')");
	}
}
