/*
 * Shows a two-grid equipment offer panel built from a server talk reply. Start sends the initial
 * request. The NPC talk window message is listened for only while the component is enabled. A
 * reply for window 74 with talk id 0 is parsed into two NewYearEquipGrid instances.
 */
using UnityEngine;
using InterMsg;
using AFEngine;
using System.Collections.Generic;

public class NewYearEquip : MonoBehaviour
{
	public GameObject contentPanel;
	public NewYearEquipGrid gridPrefab;
	public Transform gridTransform;
	public UILabel labelDesc;
	
	void Start ()
	{
		Global.mInterClient.IconTalk("newyeargoods", string.Empty, "100");
	}
	
	void OnEnable()
	{
		MsgDispatch.AddListener((int)InterMessageID.MSG_NPCTALK_WINDOW, OnNpcTalkWindow);
	}
	
	void OnDisable()
	{
		MsgDispatch.RemoveListener((int)InterMessageID.MSG_NPCTALK_WINDOW, OnNpcTalkWindow);
	}
	
	private void OnNpcTalkWindow(object param)
	{
		Dictionary<object, object> paramDic = (Dictionary<object, object>)param;
		int iconId = (int)paramDic["windowid"];
		int eventId = (int)paramDic["talkid"];
		string str = (string)paramDic["msg"];
		// Only the text before the first '?' is kept, so "a#b?x" becomes "a#b".
		str = str.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries)[0];

		if(iconId != 74) return;
	
		switch(eventId)
		{
		case 0:
			Init(str);
			break;
		}
	}
	
	public void Init(string content)
	{
		// A reply of "-1" leaves the panel hidden and creates no grids.
		if(content.Equals("-1")) return;
		
		contentPanel.gameObject.SetActive(true);
		
		// Whitespace is stripped before splitting, so a field like " 100 " later parses as "100".
		content = content.Replace("\n", string.Empty);
		content = content.Replace("\t", string.Empty);
		content = content.Replace(" ", string.Empty);
		
		// At least six '#' fields are needed: fields 0 to 2 fill the first grid and fields 3 to 5
		// fill the second.
		string[] strs = content.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);

		NewYearEquipGrid grid1 = CreatGrid(Vector3.zero);
		grid1.Init(strs[0], strs[1], strs[2]);
		
		// The second grid sits 411 units to the right of the first in gridTransform's local space.
		NewYearEquipGrid grid2 = CreatGrid(new Vector3(411f, 0, 0));
		grid2.Init(strs[3], strs[4], strs[5]);
	}
	
	private NewYearEquipGrid CreatGrid(Vector3 pos)
	{	
		NewYearEquipGrid grid = MakeGrid();
		grid.transform.localPosition = pos;
		
		return grid;
	}
	
	private NewYearEquipGrid MakeGrid()
	{
		NewYearEquipGrid grid = Instantiate(gridPrefab) as NewYearEquipGrid;
		// Assigning parent this way keeps the world scale, so localScale is reset to one
		// afterwards to keep the prefab's own size under the parent.
		grid.transform.parent = gridTransform;
		grid.transform.localScale = Vector3.one;
		return grid;
	}
}
