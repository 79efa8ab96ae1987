/*
 * Finds the first "[item]...[-]" segment in a rich-text string and shows the text before its colon
 * as a coloured title. The comma-separated type IDs after the colon become scaled RewardItem
 * clones in a rebuilt grid.
 */
using UnityEngine;
using InterMsg;

public class FBTaskItemRow : FBTaskWidget {

    public UILabel labelTitle;
    public RewardItem itemPrefab;
    public UIGrid itemGrid;

    public override void SetData(string content)
    {
        int begin = content.IndexOf("[item]");
        // "[item]" is six characters long, so this moves the index past the tag to the start of
        // its payload.
        begin += 6;
        content = content.Substring(begin);
        int end = content.IndexOf("[-]");
        content = content.Substring(0, end);

        string[] title_content = Global.SplitString(content, ':');
        labelTitle.text = "[deb608]" + title_content[0] + ":[-]";
        string[] item_str = Global.SplitString(title_content[1], ',');
        Transform gridTrans = itemGrid.transform;
        // Walks the children from last to first, so destroying one does not shift the indices
        // still to be visited. The template child is skipped because MakeItem clones it.
        for (int c = gridTrans.childCount - 1; c >= 0; c--)
        {
            Transform child = gridTrans.GetChild(c);
            if (child == itemPrefab.transform) continue;
            child.parent = null;
            Destroy(child.gameObject);
        }
        for (int i = 0; i < item_str.Length; i++)
        {
            int item_id = int.Parse(item_str[i]);
            MakeItem(item_id);
        }

        itemGrid.Reposition();
    }

    private RewardItem MakeItem(int typeID)
    {
        // The clone is activated explicitly, so it shows even when the template in the grid is
        // hidden.
        RewardItem item = Instantiate(itemPrefab) as RewardItem;
        item.gameObject.SetActive(true);
        itemGrid.AddChild(item.transform);
        TransformUtil.SetScale(item.transform, 0.7f);
        item.AutoSetData(typeID, "0", null);
        return item;
    }
}
