/*
 * Editor tools that spawn 125 named level chips and place them from levels_position.txt;
 * SetPosition finds chips by name, so Create must run first.
 */
using UnityEngine;
using System.IO;

public class CreateLevelandSetPosition : MonoBehaviour {

    public GameObject LevelChip;
    [ContextMenu("Create")]
    void CreateChip()
    {
        for (int i = 1; i <= 125; i++)
        {
            GameObject go = (GameObject)Instantiate(LevelChip);
            go.name = "levelChip" + i;
        }
    }

    [ContextMenu("SetPosition")]

    void SetPosition()
    {
        string[] readData = File.ReadAllLines("levels_position.txt");
        

        
        for (int i = 1; i <= 125; i++)
        {
            // Each line splits on spaces or slashes, and only the first two fields are read as x
            // and y, parsed culture-independently.
            string[] strArray = readData[i - 1].Split(new string[] {" ","/" }, System.StringSplitOptions.None);
            float x = float.Parse(strArray[0], System.Globalization.CultureInfo.InvariantCulture);

            float y = float.Parse(strArray[1], System.Globalization.CultureInfo.InvariantCulture);
            // Coordinates are truncated to integers and y is negated then shifted by 600, so "120
            // 45" gives (120, 555, 0).
            GameObject.Find("levelChip" + i).GetComponent<RectTransform>().position = new Vector3((int)x,(int)(-y) + 600,0);
        }
    }
}
