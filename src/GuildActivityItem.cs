/*
 * Holds a guild activity row's widgets; UpdateInfo sets only the time and description labels.
 */
using UnityEngine;

public class GuildActivityItem : MonoBehaviour {
    public UILabel Title;
    public UILabel OpenTime;
    public UILabel Desc;
    public UITexture Icon;

    public void UpdateInfo(string time,string desc)
    {
        OpenTime.text = time;
        Desc.text = desc;
    }

}
