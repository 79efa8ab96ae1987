/*
 * Holds one boss entry's data in public fields, shows it through SetDate, and reports clicks to
 * mTarget.
 */
using UnityEngine;

public class GuildBossItem : MonoBehaviour
{
    public UISprite BossIcon;
    public UILabel BossName;
    public UILabel BossLevel;
    public GuildBossDrag mBossDrag;
    public GameObject mTarget;
    public GameObject BeKill;
    public string Type = string.Empty;
    public int ID = -1;
    public string Name = string.Empty;
    public string Icon = string.Empty;
    public string Fresh = string.Empty;
    public string Map = string.Empty;
    public string GoPos = string.Empty;
    public string Event = string.Empty;
    public string Level = string.Empty;
    public string Recommend = string.Empty;
    public string Drop = string.Empty;
	
    public void On_Click() 
    {
        if (mTarget != null)
        {
            // Passes this entry to the receiver's Boss_Click handler; with no target, the click
            // does nothing.
            mTarget.SendMessage("Boss_Click", this);
        }
    }

    public void SetDate()
    {
        BossIcon.spriteName = Icon;
        // Resizes the sprite to the native size of the icon that was just set.
        BossIcon.MakePixelPerfect();
        BossName.text = Name;
        BossLevel.text = Level;
        // When Type is the literal and Level is empty, the name sits lower, at y -76 instead of
        // -60.
        if(Type == "世界" && string.IsNullOrEmpty(Level))
            BossName.transform.localPosition = new Vector3(0, -76);
        else
            BossName.transform.localPosition = new Vector3(0, -60);
    }
}
