/*
 * Renders one chat message as an NGUI label and draws emoticon and VIP-badge sprites over it. init
 * configures the label and optionally swaps the VIP marker for a placeholder. RealDecodeEmo
 * records where each emoticon code sits and replaces it with one full-width space. About 0.1 s
 * later, fillEmo measures character positions and places a cloned sprite over each placeholder.
 * The remaining methods stack labels vertically, size their colliders and route clicks on links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using InterMsg;

public class ChatText : MonoBehaviour
{	
	void Start()
	{
		if (!isDecoded)
		{
		}
	}
	public UIPanel panel;
	public UILabel label;
	public UISprite emoOrigin;
	
	protected ChatEventHandler handler;
	protected List<KeyValuePair<int, string>> emos;
	private int fontSize;
	/// <summary>
	/// The label must be assigned for any emoticon work to happen. DecodeVIP runs before the text
	/// is assigned, so vipindex already points at the VIP placeholder when RealDecodeEmo measures.
	/// </summary>
	public void init(ChatEventHandler handler, int fontSize, int width, int type, string text,bool showVIP=false)
	{
		this.handler = handler;

		if(showVIP)
		{
			text=DecodeVIP(text);
		}
		this.fontSize = fontSize;
		if (label != null)
		{
			label.bitmapFont=Global.mFont14;
			label.fontSize = fontSize;
			label.width = width;
			label.keepCrispWhenShrunk = UILabel.Crispness.Never;
			label.text = text;
			emoOrigin.atlas = handler.GetFaceAtlas();
			emos = new List<KeyValuePair<int, string>>();
			RealDecodeEmo();
		}
	}
    
	/// <summary>
	/// Cancels a pending fillEmo and destroys every sprite built by buildEmoticon, so the object
	/// can show a new message. emos is not emptied here; init replaces it.
	/// </summary>
	public void Clear()
	{
		CancelInvoke();
		for(int i=0;i<vipFaceSprite.Count;i++)
		{
			if(vipFaceSprite[i] !=null)
				Destroy(vipFaceSprite[i]);
		}
		vipFaceSprite.Clear();
		vipindex=-1;
		VIPIconIndex=-1;
		NonEmoString=string.Empty;
	}
	protected volatile bool isDecoded = false;
    protected int VIPIconIndex=-1;
    protected string NonEmoString=string.Empty;
	protected int vipindex=-1;
	
	/// <summary>
	/// Acts only when the marker appears somewhere after the first colon. vipindex is where "
	/// [VIP]" starts in the symbol-stripped text. The six characters are then collapsed to one
	/// full-width space, so the badge sprite later lands on that character.
	/// </summary>
	protected string DecodeVIP(string text)
	{
		int index=text.IndexOf(":");
		if(index<0)
		{
			return text;
		}
		string NonNameString=text.Substring(index);
		index=NonNameString.IndexOf("[ff9900] [VIP][-]");
		if(index<0)
		{
			return text;
		}
		NonEmoString=NGUIText.StripSymbols(text);
		vipindex=NonEmoString.IndexOf(" [VIP]");
		if(vipindex>0)
		{
			text=text.Replace(" [VIP]","　");
		}
		return text;
		
	}
	/// <summary>
	/// The collider spans the label width and runs from 5 below the label to 15 above it. For a
	/// height of 30, the center is 20 and the size is 50, covering -5 to 45.
	/// </summary>
	public void UpdateCollider()
	{
		if (label != null)
		{

			BoxCollider boxCollider = label.GetComponent<BoxCollider>();
			
			boxCollider.center = new Vector3(label.width * 0.5f, label.height * 0.5f + 5,0);
			boxCollider.size = new Vector3(label.width, label.height + 20,0);
		}
	}
    /// <summary>
    /// Lets the label fit its own collider instead of using the fixed padding above.
    /// </summary>
    public void UpdateCollider2()
    {
        if (label != null)
        {
			label.autoResizeBoxCollider = true;
			label.ResizeCollider();
        }
    }
	/// <summary>
	/// Stacks this label directly above target by adding target's current height to its y position.
	/// </summary>
	public void AttachChatTextTop(ChatText target)
	{
		if (label != null && target != null)
		{
			var parentPos = target.transform.localPosition;
			
			var newpos = new Vector3(parentPos.x, parentPos.y + target.RealHeight(), 0);
			label.transform.localPosition = newpos;
			
			BoxCollider boxCollider = label.GetComponent<BoxCollider>();
			
			boxCollider.center = new Vector3(label.width * 0.5f, label.height * 0.5f + 5,0);
			boxCollider.size = new Vector3(label.width, label.height + 20,0);
		}
	}
	
	/// <summary>
	/// The caller gives the collider height. A value below 1 disables the collider so the line
	/// takes no clicks.
	/// </summary>
	public void LittleAttachTop(ChatText target,float boxColliderHeight)
	{
		if (label != null && target != null)
		{
			var parentPos = target.transform.localPosition;
			
			var newpos = new Vector3(parentPos.x, parentPos.y + target.RealHeight(), 0);
			label.transform.localPosition = newpos;
			
			BoxCollider boxCollider = label.GetComponent<BoxCollider>();
            if (boxColliderHeight < 1)
            {
                boxCollider.enabled = false;
            }
            else
            {
                boxCollider.enabled = true;
            }
			boxCollider.center = new Vector3(label.width * 0.5f, boxColliderHeight * 0.5f,0);
			boxCollider.size = new Vector3(label.width, boxColliderHeight ,0);
		}
	}



    /// <summary>
    /// Waits one frame first, so target's label can lay out its new text before its height is read.
    /// </summary>
    public IEnumerator AppendAttachChatTextTop(ChatText target)
    {
		yield return 0;
        if (label != null && target != null)
        {
            var tPos = target.transform.localPosition;

            var newpos = new Vector3(tPos.x, tPos.y + target.RealHeight(), 0);
            label.transform.localPosition = newpos;

            BoxCollider boxCollider = label.GetComponent<BoxCollider>();

            boxCollider.center = new Vector3(label.width * 0.5f, label.height * 0.5f + 5, 0);
            boxCollider.size = new Vector3(label.width, label.height + 20, 0);
        }
    }
    
	

	/// <summary>
	/// Runs only if a panel was already assigned. Puts the label at x = 7, on the bottom edge of
	/// target's clip region (panel y + clip center y - half the clip height).
	/// </summary>
	public void AttachPanel(UIPanel target)
	{
		if (panel != null && target != null)
		{
			this.panel = target;
			var clip = target.baseClipRegion;
			var tcnHightScollerBarPos = (Vector2)target.transform.localPosition;
			if (label != null)
			{
				label.transform.localPosition = new Vector3(7, tcnHightScollerBarPos.y + clip.y - clip.w * 0.5f, 0); 
			}
		}
	}
	
	/// <summary>
	/// Places the label at a given position with a collider of the given height, measured up from
	/// the label origin.
	/// </summary>
	public void LittleAttachPanel(float x,float y,float boxcolHeight)
	{
		if (label != null)
		{
			label.transform.localPosition = new Vector3(x, y, 0); 
			BoxCollider boxCollider = label.GetComponent<BoxCollider>();
			boxCollider.center = new Vector3(label.width * 0.5f, boxcolHeight * 0.5f,0);
			boxCollider.size = new Vector3(label.width, boxcolHeight,0);
		}
	}
	
	
	
	protected virtual IEnumerator decodeEmo()
	{
		yield return null;
	}
	/// <summary>
	/// Selects the sprite scaling and offsets used in buildEmoticon, AdjustSize and AfterFill.
	/// </summary>
	public enum Type
	{
		Trumpt,
		LittleChat,
		Chat
	}
	public Type type;
	protected void RealDecodeEmo()
	{
		if (label != null)
		{
			label.UpdateNGUIText();
			NonEmoString = NGUIText.StripSymbols(label.text);
			MatchCollection mathes = regex.Matches(NonEmoString);
			int offset = 0;
			for(int i=0;i<mathes.Count;i++)
			{
				SaveIndex(mathes[i].Index- offset, mathes[i].Value);
				offset+= mathes[i].Length-1;
			}
			label.text = regex.Replace(label.text, "　");
			label.UpdateNGUIText(); 
			if (emos.Count > 0 || vipindex> 0)
			{
				Invoke("fillEmo", 0.1f);
			}
		}
	}
	
	
	
	/// <summary>
	/// Strips the "[%" and "%]" wrappers, so "[%22%]" stores sprite name "22".
	/// </summary>
	protected void SaveIndex(int index, string emoCode)
	{
		var emoIdx = emoCode.Substring(2, emoCode.Length - 4);
		emos.Add(new KeyValuePair<int, string>(index, emoIdx));
	}
	
	/// <summary>
	/// Shared by every instance. fillEmo clears them before each measurement.
	/// </summary>
	protected static BetterList<Vector3> verts = new BetterList<Vector3>();
	protected static BetterList<int> indices = new BetterList<int>();
	/// <summary>
	/// Runs through Invoke after the label has laid out the placeholder text. Emoticons are placed
	/// from last to first, and the first position lookup that fails returns early, which also skips
	/// AfterFill.
	/// </summary>
	protected void fillEmo()
	{
		if (label != null)
		{
			NonEmoString = NGUIText.StripSymbols(label.text);
			verts.Clear();
			indices.Clear();	
			label.UpdateNGUIText();NGUIText.PrintExactCharacterPositions(NonEmoString, verts, indices);
			BuildVIP();
			var xywh = new Vector4();
			
			bool ret = false;
			for (int i = emos.Count - 1; i >= 0; i--)
			{
				ret = findXYWH(emos[i].Key, out xywh);
				if(ret)
				{
					string emoticondName=emos[i].Value;
					GameObject emoticon=buildEmoticon(xywh,emoticondName);
				}
				else
				{
					return;
				}
			}
			AfterFill();
		}
	}
	
	/// <summary>
	/// Uses vipindex from DecodeVIP. An index of 0 is treated the same as no badge.
	/// </summary>
	private void BuildVIP()
	{
		if(vipindex>0)
		{
			var xywh = new Vector4();
			
			bool ret = findXYWH(vipindex, out xywh);
			if(ret)
			{
				GameObject emoticon=buildEmoticon(xywh,"vip");
			}
		}
	}
	
	/// <summary>
	/// Holds every sprite made by buildEmoticon, emoticons as well as the VIP badge, so Clear can
	/// destroy them.
	/// </summary>
	List<GameObject> vipFaceSprite=new List<GameObject>();
	/// <summary>
	/// Clones emoOrigin with the requested sprite name. Its y is the label height plus the glyph's
	/// y plus half its width. Chat additionally shifts by minus half the label width and minus the
	/// full label height. Emoticons sit 1 unit right of the glyph. Trumpt keeps the first position
	/// and is adjusted in AfterFill.
	/// </summary>
	private GameObject buildEmoticon(Vector4 xywh,string name)
	{
		emoOrigin.spriteName = name;
		var t = NGUITools.AddChild(gameObject, emoOrigin.gameObject);
		t.SetActive(true);
		vipFaceSprite.Add(t);
		t.transform.localPosition = new Vector3(xywh.x, label.height + xywh.y + xywh.z * 0.5f,0);
		t.name = name;
		AdjustSize(t,type);
		float HalfWidth=0.0f;
		float HalfHeight=0.0f;
		HalfWidth=label.width/2;
		HalfHeight=(float)label.height;
		if(name == "vip")
		{
			if(type == Type.LittleChat)
			{
				t.transform.localPosition = new Vector3(xywh.x, label.height + xywh.y + xywh.z * 0.5f,0);
			}
			else if(type == Type.Chat)
			{
				t.transform.localPosition = new Vector3(xywh.x, label.height + xywh.y + xywh.z * 0.5f,0);
				t.transform.localPosition += new Vector3(HalfWidth*-1,HalfHeight*-1,0);
			}
		}
		else
		{
			if(type == Type.LittleChat)
			{
				t.transform.localPosition = new Vector3(xywh.x + 1, label.height + xywh.y + xywh.z * 0.5f,0);
			}
			else if(type == Type.Chat)
			{
				t.transform.localPosition = new Vector3(xywh.x + 1, label.height + xywh.y + xywh.z * 0.5f,0);
				t.transform.localPosition += new Vector3(HalfWidth*-1,HalfHeight*-1,0);
			}
		}
		return t;
	}
	
	
	/// <summary>
	/// Characters use two vertices each: character 3 reads verts 6 and 7. x and y come from the
	/// first vertex; width and height are the differences to the second. An index past the measured
	/// text throws, and that is caught and reported as false.
	/// </summary>
	private bool findXYWH(int indices_index, out Vector4 xywh)
	{
		try
		{
			var vidx = indices_index << 1;
			xywh.x = verts[vidx].x;
			xywh.y = verts[vidx].y;
			xywh.z = verts[vidx + 1].x - xywh.x;
			xywh.w = verts[vidx + 1].y - xywh.y;
			return true;
		}
		catch(Exception e)
		{
			if(label!=null)
			{
				Debug.Log("error msg text:"+label.text);
			}
			Debug.LogWarning("get character pos failed, when dealing with chat msg,error:"+e.Message);
			xywh = Vector4.zero;
			return false;
		}
	}
	
	/// <summary>
	/// Matches "[%", one or two digits, then "%]".
	/// </summary>
	public static Regex regex = new Regex(@"\[%\d{1,2}%]");
	

	/// <summary>
	/// When no link lies under the click, it also probes 20 units below and above. A single hit is
	/// used. Two hits count only if they name the same link.
	/// </summary>
	void OnClick()
	{
		Vector2 localPos = transform.InverseTransformPoint(UICamera.lastWorldPosition);
		string url=null;
		string urla=null,urlb=null;
		url = label.GetUrlAtPosition(localPos);

		if (url == null)
		{
			//强行猥琐点击
			urla = label.GetUrlAtPosition(localPos+new Vector2(0,-20));
			urlb = label.GetUrlAtPosition(localPos+new Vector2(0,20));
			if (urla != null && urlb != null)
			{
				if (urla == urlb)
				{
					url = urla;
				}
			} 
			else if (urla != null)
			{
				url = urla;
			}
			else if (urlb != null)
			{
				url = urlb;
			}
		}
	
		if (url != null)
		{
			handler.HadleLink(url,this);
		}
		else if(type == Type.LittleChat)
		{
			FullShieldWindowMsg Msg=new FullShieldWindowMsg("聊天",null,null);
			InterSource.Msgparam param = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg,0,Msg);
			Global.mUIReceive.SendMessage("uiToui",param);
		}
	}
	
	/// <summary>
	/// Refreshes the NGUI text state before reading the height, so a just-changed text is measured.
	/// Returns 0 without a label.
	/// </summary>
	public int RealHeight()
	{
		if(label!=null)
		{
			label.UpdateNGUIText();
			return label.height;
		}
		return 0;
	}
	

    /// <summary>
    /// The VIP badge keeps its native pixel size, scaled to 0.7 in Chat and 0.6 in LittleChat.
    /// Emoticons become a square two pixels smaller than the font: size 20 gives 18x18.
    /// </summary>
    private void AdjustSize(GameObject obj,Type type)
    {
        if (obj != null)
        {
			if(type==Type.LittleChat||type==Type.Chat)
           {
                UISprite uiSp = obj.GetComponent<UISprite>();
                if (uiSp.gameObject.name == "vip")
                {
                    if (type == Type.Chat)
                    {
                        uiSp.MakePixelPerfect();
                        uiSp.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                    }
                    else if (type == Type.LittleChat)
                    {
                        uiSp.MakePixelPerfect();
                        uiSp.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                    }
                }
                else
                {
                    if (type == Type.Chat)
                    {
						uiSp.height = fontSize-2;
						uiSp.width = fontSize-2;
                    }
                    else if (type == Type.LittleChat)
                    {
						uiSp.height = fontSize-2;
						uiSp.width = fontSize-2;
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// Only trumpet messages change here. The whole text gets one color tag. Every child sprite,
	/// emoOrigin included, is scaled to 0.45 of its pixel size and moved to y = 0.
	/// </summary>
	public void AfterFill()
	{
		if(type==Type.Trumpt&&label!=null)
		{
			label.text = "[cafc00]"+label.text+"[-]";
			label.spacingY = 0;
			UISprite[] facesprites=GetComponentsInChildren<UISprite>();
			for(int i=0;i<facesprites.Length;i++)
			{
				facesprites[i].MakePixelPerfect();
				facesprites[i].transform.localScale=new Vector3(0.45f,0.45f,1);
                Vector3 pos=facesprites[i].transform.localPosition;
                facesprites[i].transform.localPosition = new Vector3(pos.x, 0, pos.z);
			}
		}
	}
}
