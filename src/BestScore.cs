/*
 * Shows the stored best score as "Best: N" in this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestScore : MonoBehaviour 
{
    // Use this for initialization
    void Start () 
    {
        GetComponent<Text>().text = "Best: " + Util.GetBestScore().ToString();
    }
}
