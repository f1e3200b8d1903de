/*
 * Editor context-menu helpers that spawn 125 level chips named levelChip1 to levelChip125, then
 * place each from one line of a text file. Create must run first, because SetPosition looks the
 * chips up by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class CreateLevelandSetPosition : MonoBehaviour
{
    public GameObject LevelChip;
   
    [ContextMenu("Create")]

    void CreateChip()
	{
        for (int i = 1; i < 126; i++)
        {
            GameObject g = Instantiate(LevelChip);
            g.name = "levelChip" + i;
        }
	}
    [ContextMenu("SetPosition")]
    void SetPosition()
    {
        string[] lines = File.ReadAllLines("levels_position.txt"); ;
        float x, yy;
        for (int i = 1; i < 126; i++)
        {
            // Line i-1 holds chip i's coordinates, separated by a space or slash.
            string[] collums = lines[i-1].Split(new[] { " ", "/" }, System.StringSplitOptions.None);
            x = float.Parse(collums[0]);
            yy = float.Parse(collums[1]);
            // Y is flipped and shifted up by 600, and both values are truncated to whole numbers;
            // for example "100 200" places the chip at (100, 400, 0).
            GameObject.Find("levelChip" + i).GetComponent<RectTransform>().position = new Vector3((int)x, (int)(-yy) + 600, 0);
        }
    }
}
