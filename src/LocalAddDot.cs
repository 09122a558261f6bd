/*
 * Appends a comma to every line of the text file at pathName, then writes it back.
 */
using UnityEngine;
using System.IO;
public class LocalAddDot : MonoBehaviour {
 
    public string pathName;
    [ContextMenu("AddDot")]
    void Dot()
    {
        string[] readText = File.ReadAllLines(pathName);
        for (int i = 0; i < readText.Length; i++)
        {
            readText[i] += ",";
        }
        File.WriteAllLines(pathName, readText);
    }
}
