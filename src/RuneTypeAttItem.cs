/*
 * Shows one attribute row: a name and a value in green.
 */
using UnityEngine;

public class RuneTypeAttItem : MonoBehaviour
{
    public UILabel Name;
    public UILabel Num;

    public void UpdateInfo(string name, string num)
    {
        Name.text = name;
        Num.text = "[00ff00]" + num + "[-]";
    }
}
