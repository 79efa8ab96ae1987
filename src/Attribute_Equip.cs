/*
 * Drives a label panel for the equipment buttons. While enabled it listens on the "ui18432"
 * dispatch channel and closes the open panel on a second opcode 11. showPanel records the button
 * index and places the panel beside that slot, DragHandler tweens a moved button back over 0.2 s,
 * and LabelClick(0) sends "uiTogame" for slots 0 and 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Attribute_Equip : MonoBehaviour
{
	public GameObject LabelPanel;
	public GameMsgReceive _GameMsgReceive;
	bool tmp = false;
	/// <summary>
	/// Indices 2 to 9 share one position; an index passed in must be below 10 and, for DragHandler,
	/// within buttonArr.
	/// </summary>
	Vector3[] buttonPos=new Vector3[]{
		new Vector3(-368f,134f,-1f),
		new Vector3(-368f,54f,-1f),
		new Vector3(-279f,-21.73f,-1f),
		new Vector3(-279f,-21.73f,-1f),
		new Vector3(-279f,-21.73f,-1f),
		new Vector3(-279f,-21.73f,-1f),
		new Vector3(-279f,-21.73f,-1f),
		new Vector3(-279f,-21.73f,-1f),
		new Vector3(-279f,-21.73f,-1f),
		new Vector3(-279f,-21.73f,-1f)};
	
	public List<GameObject> buttonArr=new List<GameObject>();
	/// <summary>
	/// This start value matches no case in LabelClick, so nothing is sent until showPanel sets a
	/// slot.
	/// </summary>
	private int now_Click=0x006f;
	
	
	void Start()
	{
		
	}
	
	void OnEnable()
	{
		// 监听ui鼠标事件
		AFEngine.MsgDispatch.AddListener("ui" + 18432, OnMouseEvent);
	}
	
	void OnDisable()
	{
		// 空出ui鼠标事件
		AFEngine.MsgDispatch.RemoveListener("ui" + 18432, OnMouseEvent);
	}
	
	// 鼠标事件
	private void OnMouseEvent(object param)
	{
		int opCode = (int)param;
		if (LabelPanel.activeSelf)
		{
			// The first opcode 11 while the panel is open only sets tmp; the next one closes the
			// panel and resets tmp.
			if (opCode == 11 && tmp)
			{
				LabelPanel.SetActive(false);
				tmp = false;
			}
			else if(!tmp)
			{
				tmp = opCode == 11;
			}
		}
	}
	
	private void showPanel(int obj)
	{
		Debug.Log("show");
		now_Click=obj;
		LabelPanel.transform.localPosition=buttonPos[obj]+new Vector3(84,-81,0);
		LabelPanel.SetActive(true);
	}
	private void DragHandler(int obj)
	{
		
		if(buttonArr[obj].transform.localPosition!=buttonPos[obj])
		{
			iTween.MoveTo(buttonArr[obj],iTween.Hash(
				"position",buttonPos[obj],
				"time",(float)0.2,
				"EaseType",iTween.EaseType.linear,
				"islocal",true));
		}
		
	}
	private void LabelClick(int obj)
	{
		if(obj==0)
		{
			Debug.Log("Down_Click");
			InterSource.Msgparam aa = new InterSource.Msgparam();
			switch(now_Click)
			{
			case 0x0000://武器
				_GameMsgReceive.SendMessage("uiTogame",aa);
				break;
			case 0x0001://衣服	
				_GameMsgReceive.SendMessage("uiTogame",aa);
				break;
			default:
				break;
			}
		}
		else 
		{
			Debug.Log("up_Click");
		}
		
		
		
	}
}
