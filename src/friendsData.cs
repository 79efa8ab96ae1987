using UnityEngine;

/// <summary>
/// Holds one friend entry's widgets. A click turns the mouse position into world coordinates
/// through the NGUI camera, then sends the friend's name and position to the object given to init.
/// SetIcon picks an avatar sprite from the numeric gender and job codes.
/// </summary>
public class friendsData : MonoBehaviour
{
    public UILabel Name;
    public UILabel Job;
    public UILabel Level;
    public UILabel fight_num;

    public UITexture headicon;
    public UISprite vip;
    public UILabel onLine;
    public GameObject kuang;
    public GameObject FartherItem;

    private GameObject mtarget;
    private float xPos;
    private float yPos;
    public UISprite icon;

    void OnClick()
    {
        Vector3 worldpos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
        xPos = worldpos.x;
        yPos = worldpos.y;
        Getnameandpos nameAndPos = new Getnameandpos();
        nameAndPos.name = Name.text;
        nameAndPos.xpos = xPos;
        nameAndPos.ypos = yPos;
        // init must run before any click. The message goes by name, so the target needs a
        // FriendsName_Click method that accepts a Getnameandpos.
        mtarget.SendMessage("FriendsName_Click", nameAndPos);
    }

    public void init(GameObject target)
    {
        // This object receives the FriendsName_Click message when the entry is clicked.
        mtarget = target;
    }

    public void setTargetBG(GameObject targetbg)
    {
    }

    //  Set avatar of each friend.
    public static void SetIcon(int gender, int job, UISprite icon)
    {
        // Gender: 200 boy 201 girl
        // Job: 100 soldier 101 magican 102 monk
        if (gender == 200 && job == 100)
            icon.spriteName = "MaleSoldiers"; // Male soldier.
        // Any pair outside the six listed matches no branch and leaves the sprite unchanged.
        if (gender == 200 && job == 101)
            icon.spriteName = "MaleMaster"; // Male magician.
        if (gender == 200 && job == 102)
            icon.spriteName = "MalePriests"; // Male monk.
        if (gender == 201 && job == 100)
            icon.spriteName = "FemaleSoldiers"; // Female soldier.
        if (gender == 201 && job == 101)
            icon.spriteName = "FemaleMaster"; // Famale magician.
        if (gender == 201 && job == 102)
            icon.spriteName = "FemalePriests"; // Female monk.
    }
}
