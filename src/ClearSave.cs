/*
 * Wipes all PlayerPrefs on Awake; context-menu helpers delete the saved coin key or take 50 from
 * Main.user.
 */
using UnityEngine;

public class ClearSave : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        
        PlayerPrefs.DeleteAll();
	}
    [ContextMenu("DELETE COIN")]
    void DeleteCoin()
    {
        PlayerPrefs.DeleteKey("coins");
    }
    [ContextMenu("- 50")]
    void Minus()
    {
        Main.user.coins -= 50;
    }
}
