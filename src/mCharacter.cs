/*
 * Runs a login-screen character panel in two modes, creating a new character or picking an
 * existing one. InitType sets the mode, and SetShowObj switches the visible objects. In create
 * mode the job (100–102), sex (200–201) and name are drawn at random, then SetCharTexture redraws
 * the portrait, job art and effect. In select mode Char_Click copies the clicked character's job,
 * sex and name into the same fields and reuses SetCharTexture. Server requests set ShowLoading
 * until a result callback clears it, and Update swaps the action button for a spinning sprite
 * while it is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class mCharacter : MonoBehaviour {

	/// <summary>
	/// Chooses which half of the panel SetShowObj shows and which branch Back_Click and
	/// CreatOrEnter_Click take.
	/// </summary>
	public enum CharPanelType{
		Creat,
		Select
	}

	/// <summary>
	/// Set only through InitType from code shown here, and also passed to mTipPanel.ShowTips with
	/// each tip.
	/// </summary>
	public CharPanelType mType;

	/// <summary>
	/// Turned off by SetCollider while a create request is pending so the form cannot be used, and
	/// turned back on in SuccessCreate and FailCreate.
	/// </summary>
	public List<BoxCollider> CreatCollider = new List<BoxCollider>();
	/// <summary>
	/// Index is job code minus 100. Awake assigns indexes 0 to 2 by indexer, so the list must
	/// already hold three elements, or the assignment throws ArgumentOutOfRangeException.
	/// </summary>
	public List<Texture> AllJobBG = new List<Texture>();
	/// <summary>
	/// Indexes 0 to 2 hold sex 200 and 3 to 5 hold sex 201, each in job order 100, 101, 102. Awake
	/// needs six existing elements.
	/// </summary>
	public List<Texture> AllCharTexture = new List<Texture>();

	public GameObject CreatObj;
	public GameObject SelectObj;
	public GameObject SaiZi;
	public UISprite RightJobSprite;

	public UISprite mLoading;
	public UITexture mCharTexture;
	public UITexture mJobBG;
	public UILabel RightDespLabel;
	public UILabel RightButtonFont;
	public UIInput CreatName;
	public Tips mTipPanel;

	public Transform DownAnchor;
	public Transform LeftAnchor;
	public Transform RightAnchor;
	public Transform LeftObj;
	public Transform RightObj;
	public LoginCharEffect mCharEffect;

	private UIMsgReceive _uiMsgRec;

	// 创建角色
	private int mJob = 100;
	/// <summary>
	/// Sex code, 200 or 201. SetRandomName uses the male forename list only for 200, and any other
	/// value falls to the female list.
	/// </summary>
	private int mSex = 200;

	/// <summary>
	/// Polled every frame by Update. Set by CreatOrEnter_Click and SureDele, and cleared by the
	/// success and failure callbacks.
	/// </summary>
	private bool ShowLoading = false;

	public GameObject LeftTopJob;
	public UISprite Job1Title;
	public UISprite Job2Title;
	public UISprite Job3Title;
	public UISprite Job1BG;
	public UISprite Job2BG;
	public UISprite Job3BG;
	public UISprite SexNan;
	public UISprite SexNv;
	public UILabel Job1Font;
	public UILabel Job2Font;
	public UILabel Job3Font;
	
	public UILabel mName;
	/// <summary>
	/// Filled once in Awake by RandomNameInit and read by SetRandomName, which fails on a null list
	/// if called before that.
	/// </summary>
	private List<string> mSurnameList;
	private List<string> mForenameList_Man;
	private List<string> mForenameList_Woman;
	// 进入游戏
	public List<Char> mChars = new List<Char>();
	/// <summary>
	/// Slot index of the selected Char, or -1 for none. Char_Click ignores a click on the slot that
	/// is already selected.
	/// </summary>
	public int SelectChar = -1;
	/// <summary>
	/// Server name of the selected character. It is passed to StartGame and DeleteCharacter, and
	/// SuccessDelete matches on it.
	/// </summary>
	private string mCharacterName = string.Empty;
	
	public UILabel mArea;
	public Transform DeleCharButton;
	/// <summary>
	/// Area number sent with CreateCharacter. int.TryParse leaves it 0 when DisplayMap.mGameArea is
	/// not a number.
	/// </summary>
	int mAreaNum;

	void Awake(){
		// Caches the receiver whose LoginController and uiToui every later handler uses.
		_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
		_uiMsgRec._LoginController.ShowBullentin = false;

		// Loads the art through Global.TextAssetToTexture and writes it into the list slots
		// described at the field declarations.
		AllJobBG[0] = Global.TextAssetToTexture("Login/Creat/zhanshicj");
		AllJobBG[1] = Global.TextAssetToTexture("Login/Creat/fashicj");
		AllJobBG[2] = Global.TextAssetToTexture("Login/Creat/daoshicj");

		AllCharTexture[0] = Global.TextAssetToTexture("Login/RoleTexture/nanzhanshi_s");
		AllCharTexture[1] = Global.TextAssetToTexture("Login/RoleTexture/nanfashi_s");
		AllCharTexture[2] = Global.TextAssetToTexture("Login/RoleTexture/nandaoshi_s");
		AllCharTexture[3] = Global.TextAssetToTexture("Login/RoleTexture/nvzhanshi_s");
		AllCharTexture[4] = Global.TextAssetToTexture("Login/RoleTexture/nvfashi_s");
		AllCharTexture[5] = Global.TextAssetToTexture("Login/RoleTexture/nvdaoshi_s");

		// Must run before any SetRandomName call, which RandomAll makes in create mode.
		RandomNameInit();
	}
	
	void Start () {
		InitPos();
	}

	/// <summary>
	/// Checks activeSelf before each SetActive so a frame with no state change makes no calls. The
	/// spinner turns 20 degrees per frame, so its speed follows the frame rate.
	/// </summary>
	void Update(){
		if(ShowLoading){
			if(!mLoading.gameObject.activeSelf){
				mLoading.gameObject.SetActive(true);
			}
			// The label's parent is the create/enter button. Hiding it during a request stops a
			// second send.
			if(RightButtonFont.transform.parent.gameObject.activeSelf){
				RightButtonFont.transform.parent.gameObject.SetActive(false);
			}
			mLoading.transform.eulerAngles -= new Vector3(0,0,20);
		}else{
			if(mLoading.gameObject.activeSelf){
				mLoading.gameObject.SetActive(false);
			}
			if(!RightButtonFont.transform.parent.gameObject.activeSelf){
				RightButtonFont.transform.parent.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Resets the selection and re-reads the area each time a mode is entered, including re-entry
	/// from Back_Click and SuccessDelete.
	/// </summary>
	public void InitType(CharPanelType type){
		mType = type;
		int.TryParse(DisplayMap.mGameArea,out mAreaNum);
		SelectChar = -1;
		SetShowObj();
	}

	void SetShowObj(){
		switch(mType){
		case CharPanelType.Creat:
			CreatObj.SetActive(true);
			SelectObj.SetActive(false);
			LeftTopJob.SetActive(true);
			mArea.gameObject.SetActive(false);
			SaiZi.SetActive(true);
			RightButtonFont.text = "创建角色";
			// The name field accepts input and clicks only in create mode.
			CreatName.GetComponent<BoxCollider>().enabled = true;
			CreatName.enabled = true;

			// RandomAll runs first because SetLeftParam highlights whatever mJob it leaves.
			RandomAll();
			SetLeftParam();
			break;
		case CharPanelType.Select:
			CreatObj.SetActive(false);
			SelectObj.SetActive(true);
			LeftTopJob.SetActive(false);
			mArea.gameObject.SetActive(true);
			SaiZi.SetActive(false);
			RightButtonFont.text = "进入游戏";
			CreatName.GetComponent<BoxCollider>().enabled = false;
			CreatName.enabled = false;
			// Prefers DisplayMap.mServerName and falls back to the login controller's server data.
			// If neither exists, the label keeps its old text.
			if(!string.IsNullOrEmpty(DisplayMap.mServerName)){
				mArea.text = DisplayMap.mServerName;
			}else if(_uiMsgRec._LoginController.mServerData != null){
				mArea.text = _uiMsgRec._LoginController.mServerData.name;
			}

			// When the account has no characters, InitCharList calls InitType again and the panel
			// ends up in create mode.
			InitCharList();
			break;
		}
	}

	/// <summary>
	/// From create mode this returns to selection when the account already has characters and
	/// returns early. Otherwise both modes send OPENLOGIN.
	/// </summary>
	public void Back_Click(){
		Global.OpenCloseSound();
		InterSource.Msgparam param=new InterSource.Msgparam();
		switch (mType) {
		case CharPanelType.Creat:
			if(Global.mInterClient.mCharList.Count > 0){
				InitType(CharPanelType.Select);
				return;
			}else{
				param.msgType = InterSource.MsgCode.OPENLOGIN;
			}
			break;
		case CharPanelType.Select:
			param.msgType = InterSource.MsgCode.OPENLOGIN;
			break;
		}
		_uiMsgRec.uiToui(param);
	}
	
	/// <summary>
	/// Create sends the request with connect state 4 and waits for SuccessCreate or FailCreate,
	/// which undo the collider and loading changes. Select closes the panel and starts the game
	/// with connect state 5.
	/// </summary>
	public void CreatOrEnter_Click(){
		Global.OpenCloseSound();
		switch (mType) {
		case CharPanelType.Creat:
			SetCollider(false);
			ShowLoading = true;
			DisplayMap.mConnectState = 4;
			Global.mInterClient.CreateCharacter(mName.text,mJob,mSex,mAreaNum,string.Empty);
			break;
		case CharPanelType.Select:
			DisplayMap.mConnectState = 5;

			InterSource.Msgparam param=new InterSource.Msgparam();
			param.msgType = InterSource.MsgCode.CLOSECHAR;
			_uiMsgRec.uiToui(param);

			_uiMsgRec._LoginController.SetCharacterName(mCharacterName);
			_uiMsgRec._LoginController.StartGame();
			break;
		}
	}

	/// <summary>
	/// Passes true when no bulletin entries are cached yet, so the controller can tell a first
	/// fetch from a later one.
	/// </summary>
	public void Bullentin_Click(){
		Global.OpenCloseSound();
		_uiMsgRec._LoginController.ShowBullentin = true;
		bool first = _uiMsgRec._LoginController.mBullentinDataList.Count <= 0;
		_uiMsgRec._LoginController.GetBullentin( first );
	}

	/// <summary>
	/// Only sends the request. SuccessDelete or FailedDelete later clears ShowLoading.
	/// </summary>
	public void SureDele(){
		ShowLoading = true;
		Global.mInterClient.DeleteCharacter(mCharacterName);
	}
	
	/// <summary>
	/// The early return skips the sound and redraw when this job is already chosen. The other job
	/// and sex handlers follow the same pattern.
	/// </summary>
	public void Job100_Click(){
		if(mJob == 100) return;
		Global.OpenCloseSound();
		mJob = 100;
		SetLeftParam();
		SetCharTexture();
	}
	
	public void Job101_Click(){
		if(mJob == 101) return;
		Global.OpenCloseSound();
		mJob = 101;
		SetLeftParam();
		SetCharTexture();
	}
	
	public void Job102_Click(){
		if(mJob == 102) return;
		Global.OpenCloseSound();
		mJob = 102;
		SetLeftParam();
		SetCharTexture();
	}
	
	/// <summary>
	/// Draws a new random name because the forename list depends on mSex.
	/// </summary>
	public void Sex200_Click(){
		if(mSex == 200) return;
		Global.OpenCloseSound();
		mSex = 200;
		SexNan.spriteName = "nan";
		SexNv.spriteName = "nv_h";
		SetRandomName();
		SetCharTexture();
	}
	
	public void Sex201_Click(){
		if(mSex == 201) return;
		Global.OpenCloseSound();
		mSex = 201;
		SexNan.spriteName = "nan_h";
		SexNv.spriteName = "nv";
		SetRandomName();
		SetCharTexture();
	}

	public void RandomName_Click(){
		Global.OpenCloseSound();
		SetRandomName();
	}
	
	/// <summary>
	/// Cuts the name to 7 UTF-16 units and writes it to both the label and the input. For example,
	/// a 9-character entry keeps its first 7.
	/// </summary>
	public void Input_Submit(){
		if(mName.text.Length > 7){
			Global.Alert("角色名限7字以内!");
			CreatName.value = mName.text = mName.text.Substring(0,7);
		}
	}
	
	/// <summary>
	/// Stores the name before StartGame, then closes the create panel. Last it looks up a scene
	/// object named AF_Recieve, which must exist with a Recieve component, or the call throws.
	/// </summary>
	public void SuccessCreate(string charName){
		ShowLoading = false;
		SetCollider(true);

		_uiMsgRec._LoginController.SetCharacterName(charName);

		DisplayMap.mIsFirstInGame = true;
		DisplayMap.mConnectState = 5;

		InterSource.Msgparam param=new InterSource.Msgparam();
		param.msgType = InterSource.MsgCode.CLOSECREATECHAR;
		_uiMsgRec.uiToui(param);
		_uiMsgRec._LoginController.StartGame();

		GameObject.Find("AF_Recieve").GetComponent<Recieve>().OnRoleCreate(charName, mJob, mSex);
	}
	
	/// <summary>
	/// Code 103 means the name is taken, and 101 or 104 means illegal characters. Any other code is
	/// only logged. Connect state returns to 0 in every case.
	/// </summary>
	public void FailCreate(int error_type){
		ShowLoading = false;
		DisplayMap.mConnectState = 0;
		SetCollider(true);
		switch(error_type){
		case 103:
			mTipPanel.ShowTips(mType,"你输入的名字已被占用，请重新输入！");
			break;
		case 101:
		case 104:
			mTipPanel.ShowTips(mType,"名字不能包含非法字符，请重新输入！");
			break;
		default:
			Debug.Log("FailCreate:"+error_type);
			break;
		}
	}

	/// <summary>
	/// Sex is drawn before the name because SetRandomName picks the forename list by mSex. The
	/// texture is drawn last because it needs both codes.
	/// </summary>
	void RandomAll(){
		SetRandomJob();
		SetRandomSex();
		SetRandomName();
		SetCharTexture();
	}

	void SetRandomJob(){
		// The integer Random.Range excludes its upper bound, so this yields 100, 101 or 102.
		mJob = Random.Range(100,103);
	}

	void SetRandomSex(){
		// Yields 200 or 201, and the switch sets the sex button sprites to match.
		mSex = Random.Range(200,202);
		switch (mSex) {
		case 200:
			SexNan.spriteName = "nan";
			SexNv.spriteName = "nv_h";
			break;
		case 201:
			SexNan.spriteName = "nan_h";
			SexNv.spriteName = "nv";
			break;
		}
	}
	
	/// <summary>
	/// The local mName shadows the label field, so the label is reached through this.mName. No list
	/// entry is longer than two characters, so a random name has at most 4 and stays within
	/// Input_Submit's 7.
	/// </summary>
	void SetRandomName(){
		int firstIndex = Random.Range(0,mSurnameList.Count);
		
		int secondIndex = 0;
		string mName = string.Empty;
		if(mSex == 200){
			secondIndex = Random.Range(0,mForenameList_Man.Count);
			mName = mSurnameList[firstIndex] + mForenameList_Man[secondIndex];
		}else{
			secondIndex = Random.Range(0,mForenameList_Woman.Count);
			mName = mSurnameList[firstIndex] + mForenameList_Woman[secondIndex];
		}

		CreatName.value = this.mName.text = mName;
	}

	/// <summary>
	/// The chosen job gets the "1" title, the "hongan" background and the first color, and the
	/// other two get the "2", "huian" and grey variants. A job outside 100–102 changes nothing, and
	/// MakePixelPerfect then resizes each sprite to its new art.
	/// </summary>
	void SetLeftParam(){
		switch(mJob){
		case 100:
			Job1Title.spriteName = "zhanshizhang1";
			Job2Title.spriteName = "fashizhang2";
			Job3Title.spriteName = "daoshizhang2";
			Job1BG.spriteName = "hongan";
			Job2BG.spriteName = "huian";
			Job3BG.spriteName = "huian";
			Job1Font.color = new Color(0.9529412f,0.7529412f,0.1490196f,1);
			Job2Font.color = new Color(0.4470588f,0.3960784f,0.3882353f,1);
			Job3Font.color = new Color(0.4470588f,0.3960784f,0.3882353f,1);
			break;
		case 101:
			Job1Title.spriteName = "zhanshizhang2";
			Job2Title.spriteName = "fashizhang1";
			Job3Title.spriteName = "daoshizhang2";
			Job1BG.spriteName = "huian";
			Job2BG.spriteName = "hongan";
			Job3BG.spriteName = "huian";
			Job1Font.color = new Color(0.4470588f,0.3960784f,0.3882353f,1);
			Job2Font.color = new Color(0.9529412f,0.7529412f,0.1490196f,1);
			Job3Font.color = new Color(0.4470588f,0.3960784f,0.3882353f,1);
			break;
		case 102:
			Job1Title.spriteName = "zhanshizhang2";
			Job2Title.spriteName = "fashizhang2";
			Job3Title.spriteName = "daoshizhang1";
			Job1BG.spriteName = "huian";
			Job2BG.spriteName = "huian";
			Job3BG.spriteName = "hongan";
			Job1Font.color = new Color(0.4470588f,0.3960784f,0.3882353f,1);
			Job2Font.color = new Color(0.4470588f,0.3960784f,0.3882353f,1);
			Job3Font.color = new Color(0.9529412f,0.7529412f,0.1490196f,1);
			break;
		}

		Job1Title.MakePixelPerfect();
		Job2Title.MakePixelPerfect();
		Job3Title.MakePixelPerfect();
		Job1BG.MakePixelPerfect();
		Job2BG.MakePixelPerfect();
		Job3BG.MakePixelPerfect();
	}

	/// <summary>
	/// The nested switch picks the portrait and its offset by sex and job. For example, sex 201
	/// with job 102 gives AllCharTexture[5] at (84,-301). The second switch sets the job icon, the
	/// text and the background.
	/// </summary>
	void SetCharTexture(){
		switch(mSex){
		case 200:
			switch(mJob){
			case 100:
				mJobBG.mainTexture = AllJobBG[0];
				mCharTexture.mainTexture = AllCharTexture[0];
				mCharTexture.transform.localPosition = new Vector3(3,-310,0);
				break;
			case 101:
				mJobBG.mainTexture = AllJobBG[1];
				mCharTexture.mainTexture = AllCharTexture[1];
				mCharTexture.transform.localPosition = new Vector3(3,-292,0);
				break;
			case 102:
				mJobBG.mainTexture = AllJobBG[2];
				mCharTexture.mainTexture = AllCharTexture[2];
				mCharTexture.transform.localPosition = new Vector3(3,-306,0);
				break;
			}
			break;
		case 201:
			switch(mJob){
			case 100:
				mJobBG.mainTexture = AllJobBG[0];
				mCharTexture.mainTexture = AllCharTexture[3];
				mCharTexture.transform.localPosition = new Vector3(-18,-301,0);
				break;
			case 101:
				mJobBG.mainTexture = AllJobBG[1];
				mCharTexture.mainTexture = AllCharTexture[4];
				mCharTexture.transform.localPosition = new Vector3(3,-301,0);
				break;
			case 102:
				mJobBG.mainTexture = AllJobBG[2];
				mCharTexture.mainTexture = AllCharTexture[5];
				mCharTexture.transform.localPosition = new Vector3(84,-301,0);
				break;
			}
			break;
		}

		mCharTexture.MakePixelPerfect();

		switch(mJob){
		case 100:
			RightJobSprite.spriteName = "zhanshi";
			RightDespLabel.text = "手握铁刃，心有烈火，以雷霆万钧的近身刀法席卷战场，刀之所向无往不利。";
			mJobBG.mainTexture = AllJobBG[0];
			break;
		case 101:
			RightJobSprite.spriteName = "fashi";
			RightDespLabel.text = "掌握自然元素的修炼者，隐藏在不起眼的黑暗中，却能在千里之外杀人于无形。";
			mJobBG.mainTexture = AllJobBG[1];
			break;
		case 102:
			RightJobSprite.spriteName = "daoshi";
			RightDespLabel.text = "天地至道在我心，三界六道任我行。无人可挡的诡异术式，使他们成为战场上最好的队友。";
			mJobBG.mainTexture = AllJobBG[2];
			break;
		}
		mJobBG.MakePixelPerfect();
		RightJobSprite.gameObject.SetActive(true);
		RightJobSprite.MakePixelPerfect();
		// The effect is re-initialised on every redraw with the current job and sex codes.
		mCharEffect.InitEffect(mJob,mSex);
	}
	
	/// <summary>
	/// Sets enabled on every collider in CreatCollider.
	/// </summary>
	void SetCollider(bool OpenOrClose){
		foreach(BoxCollider temp in CreatCollider){
			temp.enabled = OpenOrClose;
		}
	}
	
	/// <summary>
	/// Gives each Char slot an index from 0 to Count-1, the values that Char_Click compares against
	/// SelectChar.
	/// </summary>
	void InitCharList(){
		if(Global.mInterClient.mCharList.Count == 0){
			InitType(CharPanelType.Creat);
			return;
		}

		for(int i=0;i<mChars.Count;i++){
			mChars[i].mIndex = i;
			mChars[i].Init();
		}
	}
	
	/// <summary>
	/// Adopts the clicked character's data and moves the delete button to that row's y. Then, after
	/// SelectChar is updated, it calls ChangeState on every slot that holds a character.
	/// </summary>
	public void Char_Click(Char mchar){
		if(SelectChar == mchar.mIndex) return;

		SelectChar = mchar.mIndex;
		mSex = mchar.mSex;
		mJob = mchar.mJob;
		mCharacterName = mchar.mName;
		mName.text = mchar.CharName.text;
		
		DeleCharButton.localPosition = new Vector3(DeleCharButton.localPosition.x,mchar.transform.localPosition.y,DeleCharButton.localPosition.z);
		
		SetCharTexture();
		for(int i=0;i<mChars.Count;i++){
			if(mChars[i].HasChar){
				mChars[i].ChangeState();
			}
		}
	}
	
	/// <summary>
	/// Only shows the confirmation tip. The delete request itself is sent by SureDele.
	/// </summary>
	public void DeleChar_Click(){
		Global.OpenCloseSound();
		mTipPanel.ShowTips(mType,"请输入验证码以确认删除角色，已删除的角色无法重新使用");
	}
	
	/// <summary>
	/// Removes the first entry whose name matches. The break is needed because changing a List
	/// during foreach makes the next MoveNext throw InvalidOperationException. If no characters
	/// remain, the panel switches to create mode.
	/// </summary>
	public void SuccessDelete(){
		ShowLoading = false;
		foreach(InterMsg.InterChar temp in Global.mInterClient.mCharList){
			if(temp.mName == mCharacterName){
				Global.mInterClient.mCharList.Remove(temp);
				break;
			}
		}
		Global.Alert("角色已删除");

		if(Global.mInterClient.mCharList.Count > 0){
			SelectChar = -1;
			for(int i=0;i<mChars.Count;i++){
				mChars[i].Init();
			}
		}else{
			InitType(CharPanelType.Creat);
		}
	}
	
	/// <summary>
	/// Clears loading and reports the failure. The local list and the selection stay unchanged.
	/// </summary>
	public void FailedDelete(){
		ShowLoading = false;
		Global.Alert("角色删除失败");
	}

	/// <summary>
	/// Puts the spinner's centre on the bottom-right anchor, then shifts it left by half its width
	/// and up by half its height. For example, a 64×64 sprite moves 32 each way. Integer division
	/// drops the remainder of an odd size.
	/// </summary>
	void InitPos(){
		mLoading.transform.position = new Vector3(RightAnchor.position.x,DownAnchor.position.y,mLoading.transform.position.z);
		mLoading.transform.localPosition = new Vector3(mLoading.transform.localPosition.x - mLoading.width/2,mLoading.transform.localPosition.y + mLoading.height/2,0);

		// The side panels sit 178 units right of the left anchor and 160 units left of the right
		// anchor, with y and z reset to 0.
		LeftObj.localPosition = new Vector3(LeftAnchor.localPosition.x+178,0,0);
		RightObj.localPosition = new Vector3(RightAnchor.localPosition.x-160,0,0);
	}

	/// <summary>
	/// Closes any bulletin opened through Bullentin_Click when the panel is destroyed.
	/// </summary>
	void OnDestroy(){
		_uiMsgRec._LoginController.CloseBullentin();
	}

	//以下为随机名字设置
	void RandomNameInit(){
		// Some entries repeat, for example "凌霄" three times, which makes them more likely to be
		// drawn. Single- and two-character entries are mixed in one list.
		mSurnameList = new List<string>(){"赵","钱","孙","李","周","吴","郑","王","冯","陈","褚","卫","蒋","沈","韩","杨","朱","秦","尤","许",
			"何","吕","施","张","孔","曹","严","华","金","魏","陶","姜","戚","谢","邹","喻","柏","水","窦","章","云","苏","潘","葛","奚","范","彭","郎",
			"鲁","韦","苗","凤","花","方","宁","仇","栾","甘","厉","戎",
			"万俟","司马","上官","欧阳","夏侯","诸葛","闻人","东方","赫连","皇甫","尉迟","公羊","澹台","公冶","宗政","濮阳","淳于","单于","太叔","申屠","公孙","仲孙","轩辕","令狐","钟离","宇文","长孙","慕容","呼延","归海","端木","左丘","宗政","司城","司空","司寇","司鸿","司马","司徒","司士",
			"落难","寂寞","流浪","奔跑","帅帅","傲娇","骄傲","卖萌","风流","隐者","神将","天尊","罗刹","默默","风云","拽拽","叨叨","淡淡","无聊","酷酷","可爱","女王","萝莉","正太","大叔","御姐","呱呱",
			"乖乖","怪怪","归来","飘逸","胭脂","小小","大大","笑笑","萧萧","凹凸","轩轩","萱萱","喵喵","汪汪","旺旺","姗姗","山山","淡定","风风","疯疯","圆圆","方方","冷冷","等等","晴天","嬉游",
			"默默","晨晨","凌霄","凌霄","凌霄","子夜","琉璃","云裳",
			"皇","第一","第二","第三","归海","星瞳","老板","绿茶","苹果","雪梨","疯疯","夜雨","低调","安静","倾世","倾城","昆仑","蓬莱","玄都","萌","奇奇","芊芊","浅浅","淡定","君子","北方","小北",
			"神殇","天师","流落","修罗","柠檬","猪头","虔诚","低语","夏至","轻狂","勇敢","年少",
			"蔡","郁","洪","乌","计","温","麦麦","东东","阳阳","霸道","亮亮","明明","温暖","冷眼","欢乐","轩辕","离别","猪猪","猴头",
			"呆子","上仙","大神","菜鸟","水货","搞笑","悲伤","高手","少年","侠者","富贵","帅气","沧桑","忧伤",
			"文","狂傲","疯狂","美女","买醉","坏坏","微笑","熙","红尘","霍","宁静","吵闹","荭人","裴","栾",
			"穆","尚","耿","彭","燕","瞿","荣","谭","申","北方","山人","常","余","纪","唠叨","轻萧",
			"尹","贝","乔","西门","文","蒋","武","席","盛","祝","景","洪","邢","关","甄","辛","章","温","祁","齐",
			"岳","欧","卫","东","信","冷","车","杭","郦","师","帅","荆","乐正","拓拔","谷粱","赫连"
		};

		// Used only when mSex is 200. Duplicated entries raise their draw odds the same way.
		mForenameList_Man = new List<string>(){
			"从寒","慕青","从安","冰枫","元风","忆山","以寒","寒凡","冷安","采文","乐之","笑白","之山","如天",
			"沛文","访风","天亦","乐松","涵山","恨寒","问枫","以柳","辰逸","浩宇","瑾瑜","皓轩","擎苍","擎宇","致远",
			"烨磊","晟睿","文博","天佑","英杰","致远","俊驰","雨泽","烨磊","伟奇","文昊","修洁","黎昕","旭尧","圣杰","俊楠","鸿涛",
			"伟祺","荣轩","越泽","浩宇","瑾瑜","皓轩","志泽","子轩","睿渊","弘文","哲瀚","雨泽","楷瑞","建辉","晋鹏","天磊","绍辉",
			"浩南","泽洋","鑫磊","鹏煊","博文","昊强","越泽","旭尧","伟宸","志泽","博超","君浩","子骞",
			"鹏涛","炎彬","鹤轩","伟泽","越彬","风华","靖琪","明辉","伟诚","明轩","绍辉","健柏","英杰","修杰","弘文",
			"峻熙","嘉懿","煜城","君轩","烨伟","苑博","鹏涛","炎彬","鹤轩","伟泽","君昊","熠彤","鸿煊","博涛",
			"苑杰","黎昕","烨霖","烨华","煜祺","智宸","正豪","昊然","明杰","立诚","立轩","立辉","峻熙",
			"嘉懿","懿轩","明杰","荭人","苑博","鹏涛","炎彬","鹤轩","伟泽","君昊","熠彤","鸿煊","博涛",
			"苑杰","黎昕","烨霖","哲瀚","雨泽","楷瑞","建辉","雨泽","烨磊","国豪","黎昕","旭尧","圣杰",
			"鑫鹏","俊楠","鸿涛","伟祺","荣轩","浩宇","晋鹏","瑾瑜","昊天","思聪","展鹏","笑愚","志强","炫明",
			"雪松","思源","智渊","思淼","晓啸","天宇","浩然","文轩","鹭洋",
			"振家","乐驹","晓博","文博","昊焱","立果","金鑫","锦程","嘉熙","鹏飞","子默","思远","浩轩","语堂","聪健",
			"可乐","雪碧","迟景","北至","冷仓","云烁","青瞳","妖夜","依海","不群","彦锐","枫落","毅哲","毅哲","笑雨","康昊",
			"思卿","黎夜","以陌","子乔","小贤","神奇","夜然","清扬","林畅","白夜","莫易","凌澈","凌洛",
			"清扬","清一","亦凌","霄寒","漠谦","唐果","临渊","千赫","律泽","羽凉","子诺","少瞳","雨恒",
			"凯伦","子瑜","寒杰","莫宏","远洛","小洛","小凡","阳阳","洋洋","畅","洛","澈","翎","杰","智","寒","综畅","少商","清","嘉",
			"骄","漠","谦","非墨","天畅","睿","卿","炎","楚","吟","天寒","洛翊","黎夜","彦锐","朔","羽凉","白辰","景天",
			"逸","宇","影","伦","泽","瞳","落","瑞","霖","逸熙","沐","寒染","墨皓","皓","晴","宏",
			"冷军","云烁","艺轩","轩","倚哲","少齐","夜","铭","渊","野","安邦","安翔","彬郁","简",
			"才哲","承泽","德海","才艺","博艺","博远","博远","波鸿","博明","成济","德曜","德佑","德庸","高翰","高轩",
			"光熙","浩歌","弘盛","宏浚","鸿博","鸿哲","华藏","华皓","华翰","宏恺",
			"涵涵","涵煦","光启","冠玉","风华","飞文","嘉佑","景同","俊茂","俊语","俊喆","景明",
			"建明","嘉致","康德","凯乐","立轩","明喆","浦泽","鹏天","鹏海"
		};

		// Used for any mSex other than 200.
		mForenameList_Woman = new List<string>(){
			"雅静","梦洁","梦璐","惠茜","漫妮","语嫣","桑榆","倩雪","香怡","灵芸","玉珍","茹雪","美琳",
			"欢馨","优璇","雨嘉","娅楠","明美","可馨","惠茜","漫妮","香茹","月婵","嫦曦","静香","梦洁",
			"凌薇","美莲","雅静","雪依","依娜","雅芙","雨婷","怡香","珺瑶","婉婷","雅琳","静琪","彦妮",
			"馨蕊","静宸","雪慧","淑颖","乐姗","玥怡","芸熙","钰彤","璟雯","天瑜","婧琪","梦瑶","诗琪","美萱","雪雁","笑怡",
			"优璇","雨嘉","芸萱","馨彤","语嫣","凌菲","羽馨","靖瑶","瑾萱","漫妮","灵芸","欣妍","韵寒",
			"莉姿","梦琪","问兰","尔岚","初夏","沛菡","傲珊","曼文","乐菱","惜文","香寒","新柔","语蓉","夜蓉","涵柏",
			"醉蓝","春儿","语琴","从彤","傲晴","语兰","又菱","碧彤","元霜","怜梦","紫寒","妙彤","曼易","紫翠","雨寒",
			"易烟","如萱","若南","寻真","晓亦","慕灵","寻雁","雪柳","孤岚","笑霜","海云","凝天","沛珊",
			"寒云","冰旋","宛儿","绿真","盼儿","晓霜","碧凡","夏菡","曼香","若烟","半梦","雅绿","冰蓝",
			"灵槐","平安","书翠","翠风","香巧","代云","梦曼","幼翠","友巧","听寒",
			"梦柏","醉易","访旋","亦玉","凌萱","怀亦","笑蓝","春翠","靖柏","夜蕾","冰夏",
			"梦松","书雪","乐枫","念薇","寻春","忆香","静曼","凡旋","以亦","念露",
			"芷蕾","千兰","雁玉","冷卉","紫山","千琴","恨天","傲芙","盼山","怀蝶",
			"冰兰","翠萱","问旋","从南","白易","问筠","如霜","半芹","丹珍","冰彤","亦寒",
			"寒雁","怜云","寻文","乐丹","翠柔","谷山","之瑶","冰露","尔珍","谷雪","乐萱","涵菡","海莲",
			"傲蕾","青槐","冬儿","易梦","惜雪","宛海","之柔","夏青","亦瑶","妙菡","春竹","痴梦","紫蓝",
			"访蕊","芷蕊","凡蕾","凡柔","安蕾",
			"天荷","含玉","书兰","雅琴","书瑶","春雁","夏槐","念芹","怀萍","代曼","幻珊",
			"谷丝","秋翠","白晴","海露","代荷","含玉","书蕾","听白","访琴","灵雁","秋春",
			"雪青","乐瑶","含烟","涵双","平蝶","雅蕊","傲之","灵薇","绿春","含蕾",
			"从梦","从蓉","初丹","听兰","听蓉","语芙","夏彤","凌瑶","忆翠","幻灵","怜菡","紫南",
			"依珊","妙竹","访烟","怜蕾","映寒","友绿","冰萍","惜霜","凌香","芷蕾","雁卉","迎梦",
			"元柏","代萱","紫真","千青","凌寒","紫安","寒安","怀蕊","秋荷","涵雁","以山","凡梅","盼曼","翠彤",
			"谷冬","新巧","冷安","千萍","冰烟","雅阳","友绿","南松","诗云","飞风","寄灵","书芹","幼蓉",
			"以蓝","笑寒","忆寒","秋烟","芷巧","水香","映之","醉波","幻莲","夜山","芷卉","向彤","小玉","幼南","凡梦",
			"尔曼","念波","迎松","青寒","笑天","涵蕾","碧菡","映秋","盼烟","寒香","小凡","代亦","梦露",
			"映波","友蕊","寄凡","怜蕾","雁枫","水绿","曼荷","笑珊","寒珊","谷南","慕儿","夏岚",
			"友儿","小萱","紫青","妙菱","冬寒","曼柔","语蝶","青筠","夜安","觅海","问安","晓槐","雅山","访云","翠容","晓绿","以菱",
			"冬云","含玉","访枫","含卉","夜白","灵竹","醉薇","元珊","幻波","盼夏","元瑶","迎曼","水云",
			"访琴","妙海","紫霜","平夏","凌旋","孤丝","怜寒","向萍","凡松","青丝","翠安","凌雪",
			"绮菱","代云","寻南","春文","香薇","冬灵","凌珍","紫槐","雪旋","盼海","映梦","安雁","映容",
			"凝阳","盼香","雪萍","半雪","谷雪","白薇","梦菡","如波","又晴","香菱",
			"冰淇","琉璃","玉晓","艺雅","云曦","洛清","菱悦","颜玉","凌雪","秦紫","蓝晴","雨茉","浅夜","紫沫","诺希",
			"青澄","朔月","影沙","冬亦","落夏","苏雅"
		};
	}
}
