/*
 * Saves world positions of levelChip1 to levelChip125 to position.txt, one line each, and Load
 * reads them back by the same index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
public class SavePositions : MonoBehaviour
{

    [ContextMenu("Save Position")]
    void Save()
    {
        List<string> data = new List<string>();

        for (int i = 1; i <= 125; i++)
        {
            data.Add(GameObject.Find("levelChip" + i).transform.position.ToString());

        }
        File.WriteAllLines("position.txt",data.ToArray());
    }

    [ContextMenu("Load Position")]

    void Load()
    {
        string[] readData = File.ReadAllLines("position.txt");
           float x;
           float y;

        for (int i = 1; i <= 125; i++)
        {
            // A Vector3 string such as "(1.0, 2.0, 3.0)" splits into "", "1.0", "", "2.0", …, so x
            // is at index 1 and y at 3.
            string[] strArray = readData[i - 1].Split(new string[] { " ", "/" ,",",")","(" }, System.StringSplitOptions.None);
            x = float.Parse(strArray[1], System.Globalization.CultureInfo.InvariantCulture);

            y = float.Parse(strArray[3], System.Globalization.CultureInfo.InvariantCulture);
            // z is never read back, so every chip is restored at z 0.
            GameObject.Find("levelChip" + i).transform.position = new Vector3(x, y, 0);
        }
    }

}
