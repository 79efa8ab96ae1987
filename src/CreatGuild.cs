/*
 * A Unity dialog for creating a guild. init stores the object that receives the result and sends a
 * talk request. While the dialog is enabled, it listens for message 3328 and, for window 73 only,
 * fills the two reward slots from the reply. Sure checks the name and the note, then sends
 * CompleteCreat to the stored target; Cancel sends CancelCreat. init must run before Sure or
 * Cancel, because both use mtarget.
 */
using System.Collections.Generic;
using UnityEngine;
using AFEngine;
public class CreatGuild : MonoBehaviour
{
    public UILabel NameInput;
    public UILabel NoteInput;
    private GameObject mtarget;
    public RewardItem itemLeft, itemRight;
    public void init(GameObject target)
    {
        mtarget = target;
        Global.mInterClient.IconTalk("guild", string.Empty, "100");
    }
    void OnEnable()
    {
        MsgDispatch.AddListener(3328, OnNpcTalkWindow);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener(3328, OnNpcTalkWindow);
    }
    void OnNpcTalkWindow(object param)
    {
        Dictionary<object, object> main = (Dictionary<object, object>)param;
        int windowId = (int)main["windowid"];
        int talkId = (int)main["talkid"];
        string msg = (string)main["msg"];
        // Only the text before the first '?' is used.
        string[] msgs = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        msg = msgs[0];

        if (windowId != 73)
            return;

        // The parts are read as type id and count for the left slot, then for the right one. For
        // example, "5_2_7_1" gives left type 5 with count "2" and right type 7 with count "1".
        string[] pieces = msg.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);

        HandleTypeId(pieces[0], pieces[1], itemLeft);
        HandleTypeId(pieces[2], pieces[3], itemRight);

    }

    private void HandleTypeId(string typeIdStr, string numberStr, RewardItem item)
    {
        // A type id that is not numeric throws here.
        int typeId = int.Parse(typeIdStr);
        item.AutoSetData(typeId, numberStr, null);
    }

    public void Sure()
    {
        PlaySound();
        int i = CharNum(NameInput.text);
        // CharNum weighs characters, so 14 units allows 7 wide characters or 14 ASCII ones.
        if (i > 14)
        {
            Global.Alert("公会名限7字以内,请重新输入");
            NameInput.text = "公会名限7个字以内";
            return;
        }if (NameInput.text.Contains("_") || NameInput.text.Contains("#") || NameInput.text.Contains("##")||
            NameInput.text.Contains(":")||NameInput.text.Contains("?"))
        {
            Global.Alert("含有'_、#、##、:、?'等非法字符,无法创建!");
            return;
        }
        i = CharNum(NoteInput.text);
        if (i > 126)
        {
            Global.Alert("公告限63字以内,请重新输入");
            return;
        }

        // The receiver gets the name first and the note second.
        List<string> str = new List<string>();
        str.Add(NameInput.text);
        str.Add(NoteInput.text);

        mtarget.SendMessage("CompleteCreat",str);


    }
    public void Cancel()
    {
        PlaySound();
        mtarget.SendMessage("CancelCreat");
    }
    public void PlaySound()
    {
        Global.OpenCloseSound();
    }

    //计算字符数
    public int CharNum(string CString)
    {
        // Code units below 128 count as one and every other unit as two. For example, "ab" plus
        // two wide characters gives 2 + 4 = 6.
        int intR = 0;
        for (int i = 0; i < CString.Length; i++)
            if (System.Convert.ToInt32(System.Convert.ToChar(CString.Substring(i, 1))) < System.Convert.ToInt32(System.Convert.ToChar(128)))
                intR++; //英文算一个字
            else intR = intR + 2; //其余字符都算两个字

        return intR;
    }
}
