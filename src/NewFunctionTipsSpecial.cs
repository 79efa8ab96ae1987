/*
 * Shows a full-screen tip for a newly opened feature, selected by the string passed to Init ("翅膀",
 * "勋章" or "坐骑"). Init sets the matching name sprite and image, closes any open dialog and starts
 * the fade-in and a ping-pong scale on mTips. Update then bobs the wing or medal image, while the
 * mount is animated frame by frame by a coroutine. The tip ends through Close on the "ui"+5632
 * message or through DestroyTheEnd, and both clear the mNewFunctionTipsSpecial reference on
 * UIMsgReceive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterSource;
using InterMsg;
using AFEngine;

public class NewFunctionTipsSpecial : MonoBehaviour {
#region UI
	public UISprite 	mName;
	public tk2dSprite 	mMountSprite;
	public UISprite		mMedal;
	public GameObject 	mTips;
	public BoxCollider 	mCollider;
	public Transform 	mLoading;
	
	public UISprite[] 	mWingSprites;
#endregion
	
#region 成员变量
	
	private int _curFrame		= 1;
	private float _frameGap 		= 0.12f;
	const string wingName 		= "hanchan";
	const string medalName		= "yiji";
	const string mountName 		= "youling";
	
	const int SHAKE_OFFSET		= 10;
	const float SHAKE_SPEED		= 0.5f;
	
	private UIPanel _uiPanel;
	private bool _isBeginToShow;
	private string _targetName;
	private UIMsgReceive _uiMsgReceive;
	private NetLoaderAnimation _loader;
	private DisplayAnim _anim;
	/// <summary>
	/// Unscaled seconds elapsed and seconds already used by frames; DrawMount spends the difference
	/// in _frameGap steps.
	/// </summary>
	private float _sp_time 		= 0;
	private float _tick 			= 0;
	private float _oldY;
	private bool _isUp;
#endregion
	
#region 成员方法
	void Start () 
	{
		MsgDispatch.AddListener("ui" + 5632, Close);
		_uiPanel = GetComponent<UIPanel>();
		
		// Starts invisible; once Init sets _isBeginToShow, Update adds deltaTime each frame, so it
		// reaches full alpha in about one second.
		_uiPanel.alpha = 0;

		_isUp = true;
	}
	
	void Close(object param)
	{
		Destroy(gameObject);
		_uiMsgReceive.mNewFunctionTipsSpecial = null;
	}
	
	public void Init(string _name)
	{
		_targetName = _name;

		_loader = DisplayMap.mAnimLoader;
		// Twice the screen size, so the collider covers the whole screen wherever the panel is
		// centred.
		mCollider.size = new Vector3(Screen.width*2, Screen.height*2, 1);
		
		SetTargetName();
		
		SetTargetImage();
		
		_uiMsgReceive = (Global.mUIReceive.GetComponent("UIMsgReceive") as UIMsgReceive);
		if(_uiMsgReceive._dialogController.gameObject.activeSelf || _uiMsgReceive._dialogControllerSpecial.gameObject.activeSelf)
		{
			Msgparam param = new Msgparam();
			param.msgType = InterSource.MsgCode.TALOSCLOSE;
			_uiMsgReceive.uiToui(param);
		}
		
		_isBeginToShow = true;
		
		Hashtable ht = iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1), "time", 0.5f,"islocal",true,"EaseType", iTween.EaseType.linear,"LoopType",iTween.LoopType.pingPong);
		iTween.ScaleTo(mTips, ht);
	}
	
	/// <summary>
	/// Resumes task fetching, frees the mount and wing animations and destroys the tip. It then
	/// posts the chat message and plays the mount light effect on the main character.
	/// </summary>
	public void DestroyTheEnd()
	{
		_uiMsgReceive.mNewFunctionTipsSpecial = null;
		if(DisplayMap.mIsDoingTask)
		{
			_uiMsgReceive._xmlDataParse.StartToGetTask();
		}
		_loader.DestroyedAnim("mount/" + 1);
		_loader.DestroyedAnim("in/" + 310001);//翅膀资源销毁
		GameObject.Destroy(gameObject);
		_uiMsgReceive._ChatMessage.GetNewFunctionItemMessage(_targetName);
		ShowMountLight();
	}
	
	private void ShowMountLight()
	{
		//显示坐骑光效
		DisplayEffect effect = DisplayEffectFactory.BuildEffect(new Eff(){
		     skill_name = "LaunchedMount",
			skill_type = 10000,
			ownerID = Global.mInterClient.mMainCharacter.mID,
			paramID = Global.mInterClient.mMainCharacter.mID
		});
		if(effect != null){
			effect.start();
		}
	}
	
	void Update () 
	{
		if(mLoading.gameObject.activeSelf)
		{
			mLoading.Rotate(new Vector3(0,0,-8));
		}
		if(_isBeginToShow && _uiPanel.alpha < 1)
			_uiPanel.alpha += Time.deltaTime;
		
		// Wings and medal share _isUp and _oldY. For wings only the first sprite goes through
		// ChangePos and the second copies its y, so both move together.
		switch(_targetName)
		{
		case "翅膀":
			Vector3 p = mWingSprites[0].gameObject.transform.localPosition;
			p = ChangePos(p);
			mWingSprites[0].transform.localPosition = p;
			Vector3 q = mWingSprites[1].gameObject.transform.localPosition;
			q.y = p.y;
			mWingSprites[1].gameObject.transform.localPosition = q;
			break;
		case "勋章":
			Vector3 r = mMedal.gameObject.transform.localPosition;
			r = ChangePos(r);
			mMedal.gameObject.transform.localPosition = r;
			break;
		}
	}
	
	void OnDestroy()
	{
		MsgDispatch.RemoveListener("ui" + 5632, Close);
		iTween.Stop(mTips);
	}
	
	/// <summary>
	/// Moves 0.5 per call and turns at _oldY±10. Starting at _oldY going up, it takes 20 calls to
	/// reach the top, then 40 calls down to the bottom.
	/// </summary>
	private Vector3 ChangePos(Vector3 pos)
	{
		if(_isUp)
		{
			pos.y += SHAKE_SPEED;
			if(pos.y >= _oldY + SHAKE_OFFSET)
				_isUp = false;
		}
		else
		{
			pos.y -= SHAKE_SPEED;
			if(pos.y <= _oldY - SHAKE_OFFSET)
				_isUp = true;
		}
		return pos;
	}
	private void SetTargetName()
	{
		switch(_targetName)
		{
		case "翅膀":
			mName.spriteName = wingName;
			break;
		case "勋章":
			mName.spriteName = medalName;
			break;
		case "坐骑":
			mName.spriteName = mountName;
			break;
		}
		
		mName.MakePixelPerfect();
	}
	
	private void SetTargetImage()
	{
		switch(_targetName)
		{
		case "翅膀":
			foreach(UISprite _s in mWingSprites)
				_s.gameObject.SetActive(true);
			_oldY = mWingSprites[0].gameObject.transform.localPosition.y;
			break;
		case "勋章":
			mMedal.gameObject.SetActive(true);
			_oldY = mMedal.gameObject.transform.localPosition.y;
			break;
		case "坐骑":
			mLoading.gameObject.SetActive(true);
			string url = "mount/" + 1;
			_anim = _loader.LoadAnim(url, false,false);
			mMountSprite.transform.localScale = new Vector3(120,120,1);
			// The coroutine runs DrawMount every frame until the object is destroyed.
			StartCoroutine(UpdateMount());
			break;
		}
	}
	
	IEnumerator UpdateMount()
	{
		while(true)
		{
			DrawMount();
			yield return null;
		}
	}
	
	void DrawMount()
	{
		// Example: with 0.3 s elapsed and _tick at 0, the loop runs at ticks 0, 0.12 and 0.24, so
		// it advances three frames.
		_sp_time += Time.deltaTime/Time.timeScale;
		while(_tick < _sp_time)
		{
			if(_anim != null)
			{
				tk2dSpriteCollectionData _spritecollection = _anim.GetGameObject();
				if(_spritecollection != null)
				{
					// The spinner is hidden the first time the loaded collection differs from the
					// one the sprite is showing.
					if(mMountSprite.Collection != _spritecollection)
					{
						mLoading.gameObject.SetActive(false);
					}
					mMountSprite.SetSprite(_spritecollection,_curFrame.ToString());
					int px  = _anim.mVDD.getPX(_curFrame);
					int py = _anim.mVDD.getPy(_curFrame);
					// These reduce to px and py, so the sprite sits at (55+px, -57+py).
					int horizontal = 24 - (24 - px);
					int vertical = 16 - (16 - py);
					mMountSprite.gameObject.transform.localPosition = new Vector3(55+horizontal,  -57+vertical, -0.002f);
					_curFrame++;
					// Frames cycle 1, 2, 3, 0, 1…; frame 0 is reached only after the first pass.
					if(_curFrame > 3)
					{
						_curFrame = 0;
					}
				}
			}
			_tick += _frameGap;
		}
	}
#endregion
}
