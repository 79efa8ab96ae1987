/*
 * One button of the wash panel. Init loads its server fields, and the button then shows its cost
 * and currency icon, moves to a fixed slot and sends its event string when clicked. The base cost
 * is kept so the lock surcharge can be re-added on each update.
 */
using UnityEngine;

public class XiDianButton : MonoBehaviour
{
    /// <summary>
    /// Cost-type codes received from the server. Codes 0 and 3 share one icon and codes 1 and 2
    /// share the other, and codes 3 and 2 also show objLock.
    /// </summary>
    private const string TYPE_GOLD = "0";
    private const string TYPE_BIND_GOLD = "3";
    private const string TYPE_YB = "1";
    private const string TYPE_BIND_YB = "2";

    public UISprite spriteCostType;
    public UILabel labelCost;
    public GameObject objLock;

    /// <summary>
    /// This private field hides the inherited object name. Here, name means the label passed to
    /// Init, not the GameObject's name.
    /// </summary>
    private string name;
    private string strEvent;
    private int baseCost;

    public void Init(string name, string strEvent, string costType, string baseCost)
    {
        // Set before SetCostType runs, because that method reads it to decide on icon scaling.
        this.name = name;
        this.strEvent = strEvent;
        this.baseCost = int.Parse(baseCost);
        SetCostType(costType);
        SetCost(this.baseCost);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void SetPosition(Position position)
    {
        Vector3 vector = transform.localPosition;
        switch (position)
        {
            case Position.LEFT:
                // Only x changes, while y and z keep their current values.
                vector.x = -205f;
                break;
            case Position.MIDDLE:
                vector.x = -0f;
                break;
            case Position.RIGHT:
                vector.x = 205f;
                break;
        }
        transform.localPosition = vector;
    }

    public void AddAddCost(int addCost)
    {
        // Computed from baseCost each time: a base of 50 with 30 added shows 80, and a later call
        // with 0 shows 50 again.
        SetCost(baseCost + addCost);
    }

    private void SetCost(int cost)
    {
        labelCost.text = cost.ToString();
    }

    private void SetCostType(string costType)
    {
        // An unknown code leaves the icon and the lock as they were.
        switch (costType)
        {
            case TYPE_GOLD:
                spriteCostType.spriteName = "jinbi";
                objLock.SetActive(false);
                break;
            case TYPE_BIND_GOLD:
                spriteCostType.spriteName = "jinbi";
                objLock.SetActive(true);
                break;
            case TYPE_YB:
                spriteCostType.spriteName = "yuanbao";
                objLock.SetActive(false);
                break;
            case TYPE_BIND_YB:
                spriteCostType.spriteName = "yuanbao";
                objLock.SetActive(true);
                break;
        }
        if (name.Equals("替换属性"))
        {
            spriteCostType.MakePixelPerfect();
            Vector3 scale = spriteCostType.transform.localScale;
            // The scale is doubled after MakePixelPerfect, and only for the button whose name
            // matches this case.
            scale.x *= 2f;
            scale.y *= 2f;
            spriteCostType.transform.localScale = scale;
        }
    }

    public void OnBtnClick()
    {
        Global.mInterClient.IconTalk("washpoint", string.Empty, strEvent);
    }

    public enum Position
    {
        LEFT, MIDDLE, RIGHT
    }
}
