/*
 * Fills one reward row. SetData creates a LivenessItem child in the grid for each item in the row
 * data, shows the extra requirement text, and then rescales the grid for the child count.
 * SetBTState later decides which of the get, already-claimed and requirement buttons is visible,
 * using the stored row data and the player's current activity points. GetReward passes the state
 * string set by SetClickEvent to IconTalk under the ActivityWindows tag.
 */
using UnityEngine;
using InterMsg;
/// <summary>
/// Reward.
/// </summary>
public class LivenessReward : MonoBehaviour
{

    public UIGrid grid;
    public UILabel need1;   //奖励活跃度
    public UILabel need2;   //奖励名称
    public GameObject rewardPref;
    public GetStates getState;
    public string state;    //按钮状态 领取领取完成前往

    LivenessItemData mDate;

    public void GetReward()
    {
        Global.OpenCloseSound();
        Global.mInterClient.IconTalk("ActivityWindows", string.Empty, state);
    }


    public void SetData(LivenessItemData data)
    {
        string itemSmallIconName = string.Empty;
        // Icon and count are looked up by the same key in two dictionaries, so each key here must
        // also be in mItemIconDic.
        foreach (string itemName in data.mItemDataDic.Keys)
        {
            itemSmallIconName = data.mItemIconDic[itemName];
            RewardData reward;
            reward = new RewardData();
            reward.url = "data/i/" + itemSmallIconName + ".png";
            reward.num = data.mItemDataDic[itemName];
            reward.name = itemName;
            AddRewardData(reward);
        }
        mDate = data;
        if (data.mNeedParam != "none"){

            need2.gameObject.SetActive(true);
            need2.text = data.mNeedParam;
        }
        ScaleGridChildren();
    }

    private void ScaleGridChildren()
    {
        float scale = 1;
        // The grid is fitted to two cells' width. 4 children give scale 0.5, which halves
        // cellWidth and each child's scale. 1 child gives 2, which doubles cellWidth and shifts
        // the grid left instead. 2 children give 1 and change nothing. cellWidth is multiplied, so
        // the result depends on its prior value.
        if (grid.transform.childCount!=0)  scale = 2.0f / grid.transform.childCount;
        grid.cellWidth *= scale;
        ScaleGridChildren(scale);
        grid.Reposition();
        grid.repositionNow = true;
    }

    private void ScaleGridChildren( float scale )
    {
        if (scale == 1)
            return;

        if (scale > 1)
        {
            grid.transform.localPosition 
                = new Vector3(grid.transform.localPosition.x - grid.cellWidth / 4
                              , grid.transform.localPosition.y
                              , grid.transform.localPosition.z);
        }
        else foreach (Transform child in grid.transform)
        {
            child.localScale = new Vector3(scale, scale, scale);
        }
    }

    public void SetClickEvent(string state)
    {
        this.state = state;
    }

    public static GameObject AddChild(GameObject prefab, GameObject parent)
    {
        // Setting the parent this way keeps the world scale, so localScale is reset to one
        // afterwards to take on the parent's scale.
        GameObject go = Instantiate(prefab, Vector3.one, Quaternion.identity) as GameObject;
        go.transform.parent = parent.transform;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public void AddRewardData(RewardData data)
    {
        GameObject item = AddChild(rewardPref, grid.gameObject);
        LivenessItem script = item.GetComponent<LivenessItem>();
        if (script != null)
        {
            script.SetData(data.url, data.num, data.name);
        }
    }

    public void SetBTState(char state)
    {
        // Every button is hidden first. State '0' shows get or need, '1' shows already, and any
        // other char leaves all three hidden.
        getState.get.SetActive(false);
        getState.already.SetActive(false);
        getState.need.SetActive(false);
        
        switch(state)
        {
            case '0':
                if (mDate != null)
                {
                    int wantNum = 0;
                    // An unparseable mLiveness leaves wantNum at 0, so the get button shows.
                    int.TryParse(mDate.mLiveness, out wantNum);
                    if (DisplayMap.mAllActivityLevelPoint >= wantNum)
                        getState.get.SetActive(true);
                    else
                    {
                        need1.text = mDate.mLiveness;
                        getState.need.SetActive(true);
                        if (mDate.mNeedParam != "none")
                        {
                            need2.gameObject.SetActive(true);
                            need2.text = mDate.mNeedParam;
                        }
                            
                    }
                }
            break;

            case '1':
                getState.already.SetActive(true);
            break;
        }
        
    }
}
