using UnityEngine;

// 创建/选择角色界面的提示框。创建时只提示（如名字已被占用）；
// 选择时是删除角色的确认：输入框里输入显示的验证码后，确定才让 mCharacter 删除角色
public class Tips : MonoBehaviour
{
	public UILabel mMessage;
	public GameObject mCodeObj;		// 验证码与输入框
	public UILabel mCode;
	public UIInput mInput;

	private mCharacter.CharPanelType mType;
	private string mCodeText = string.Empty;

	public void ShowTips(mCharacter.CharPanelType type, string msg)
	{
		mType = type;
		mMessage.text = msg;
		bool needCode = type == mCharacter.CharPanelType.Select;
		mCodeObj.SetActive(needCode);
		if (needCode)
		{
			mCodeText = Random.Range(1000, 10000).ToString();
			mCode.text = mCodeText;
			mInput.value = string.Empty;
		}
		gameObject.SetActive(true);
	}

	// 确定
	public void Sure_Click()
	{
		Global.OpenCloseSound();
		if (mType == mCharacter.CharPanelType.Select)
		{
			if (mInput.value.Trim() != mCodeText)
			{
				Global.Alert("验证码输入错误");
				return;
			}
			mCharacter owner = GetComponentInParent<mCharacter>();
			if (owner != null)
				owner.SureDele();
		}
		gameObject.SetActive(false);
	}

	// 取消
	public void Cancel_Click()
	{
		Global.OpenCloseSound();
		gameObject.SetActive(false);
	}
}
