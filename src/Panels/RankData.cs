using UnityEngine;

// 排行榜的一行：名次、玩家名、职业、等级/数值；点击通知排行榜选中该玩家
public class RankData : MonoBehaviour
{
	public UISprite Num;			// 前三名的名次图标
	public UILabel rankOrder;		// 第四名起的名次
	public UILabel playerName;
	public UILabel playerClasses;
	public UILabel level;
	public GameObject mSelected;	// 选中框

	private GameObject mTarget;

	public void init(GameObject target)
	{
		mTarget = target;
		UnSelect();
	}

	public void OnClick()
	{
		if (mTarget == null)
			return;
		Getnameandpos nameAndPos = new Getnameandpos();
		nameAndPos.name = playerName.text;
		Vector3 pos = transform.position;
		nameAndPos.xpos = pos.x;
		nameAndPos.ypos = pos.y;
		mTarget.SendMessage("Select", gameObject);
		mTarget.SendMessage("RankingName_Click", nameAndPos);
	}

	// SelectChild 发来：选中 / 取消选中
	public void Select()
	{
		mSelected.SetActive(true);
	}

	public void UnSelect()
	{
		mSelected.SetActive(false);
	}
}
