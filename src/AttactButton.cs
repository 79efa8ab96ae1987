/*
 * Drives a skill button. While it is held it repeats rotaryButton.ClickHander, and each frame it
 * advances the cooldown whose flag, timer and mask live on rotaryButton. On release it does one of
 * two things: it hands a dragged icon to rotaryContrillers to place and save, or it reads the
 * swipe from the press point to the release point as a command. The tip label on rotaryContrillers
 * shrinks on press and grows back on release.
 */
using UnityEngine;

public class AttactButton : MonoBehaviour
{
	/// <summary>
	/// Cooldown length in seconds, and the divisor of the mask fraction in Update.
	/// </summary>
	private float mCDTime = 10.0f; //CD的时间
	
	public RotaryContrillers rotaryContrillers;
	public RotaryButton rotaryButton;
	
	private float time = 0;
	
	private bool isDesIcon = false;
	
	private bool DownMode = false;
	
	private Vector2 mStartVector2;
	
	void OnClick()
	{
		rotaryButton.ClickHander();
	}
	
	void Update()
	{
		//长按按钮调用方法
		//连续方法调用
		if(DownMode)
		{
			// Dividing by timeScale turns scaled frame time back into real seconds, so the repeat
			// rate and the cooldown keep pace when game time is slowed.
			time += Time.deltaTime/Time.timeScale;
			// At 60 fps this fires about every 12 frames, and time restarts from 0 each time.
			if(time >= 0.2f)
			{
				rotaryButton.ClickHander();
				time = 0;
			}
		}
		//冷却控制
		if (rotaryButton.mCDBegin)
		{
			rotaryButton.mCurCDTime += Time.deltaTime/Time.timeScale;
			// Fraction remaining, falling from 1 to 0; for example, 4 s into a 10 s cooldown gives
			// (10 - 4) / 10 = 0.6.
			rotaryButton.mCDMask.value =
				(mCDTime - rotaryButton.mCurCDTime) / mCDTime;
			// The last frame usually overshoots past zero, so the value is clamped before the
			// cooldown is ended.
			if (rotaryButton.mCDMask.value <= 0)
			{
				rotaryButton.mCDMask.value = 0;
				//结束冷却
				rotaryButton.mCDBegin = false;  										//冷却条消失，冷却完毕
			}
		}
	}
	
	void OnPress(bool IsDown)
	{
		//是否长按状态
		//按钮按下状态
		if (IsDown)
		{
			// Returning here leaves DownMode false, so a press during cooldown starts no repeat
			// and records no start point.
			if (rotaryButton.mCDBegin)
			{
				//正在冷却
				Global.Alert("技能冷却中");
				return;
			}

			DownMode = true;
			Vector3 point = Vector3.zero;
			// With several fingers down, the touch that just began is taken as the press. If none
			// has that phase, point stays at zero.
			if (Input.touchCount == 1)
			{
				point = Input.GetTouch(0).position;
			}
			else
			{
				for (int i = 0; i < Input.touchCount; ++i)
				{
					if (Input.GetTouch(i).phase == TouchPhase.Began)
					{
						point = Input.GetTouch(i).position;
						break;
					}
				}
			}
			mStartVector2 = new Vector2(point.x, point.y);
			
			PageBecomeSmall();
		}
		else
		{
			//button is up.
			
			PageBecomeBig();
			
			if(isDesIcon)
			{
				int tArrayId = rotaryButton.ButtonID;
				int tType = rotaryButton.ButtonType;
				int tPos = rotaryButton.ButtonPos;
				
				Vector3 tButtonPos = rotaryButton.Maskbg.transform.position;
				// ID, type, slot and world position are read first because SetButton then clears
				// the button.
				rotaryButton.SetButton(0, 0, 0, 0, -1, false);
				rotaryButton.rotaryContrillers.checkTrans(tButtonPos, tArrayId, tType, tPos);
				//保存自定义按钮修改
				rotaryButton.rotaryContrillers.SaveSet();
				// Puts the mask back under the button after Drag moved it.
				rotaryButton.Maskbg.transform.localPosition = new Vector3(0, 0, -1);
				
			}
			else if(Input.touchCount > 0)
			{
				Vector3 point = Vector3.zero;
				if (Input.touchCount == 1)
				{
					point = Input.GetTouch(0).position;
				}
				else
				{
					// The finger that just lifted gives the release point.
					for (int i = 0; i < Input.touchCount; ++i)
					{
						if (Input.GetTouch(i).phase == TouchPhase.Ended)
						{
							point = Input.GetTouch(i).position;
							break;
						}
					}
				}
				Vector2 tVector2 = new Vector2(point.x, point.y);
				Vector2 tOffsetV2 = tVector2 - mStartVector2;
				if(RotaryContrillers.JoyDir == RotaryContrillers.Dir.Right)
				{
					// Swipes of 30 pixels or less count as a plain release.
					if (tOffsetV2.magnitude > 30)
					{
						//左第一象限弧度 范围 -PI~PI   ==》 -180～180
						float rot = Mathf.Atan2(tOffsetV2.y , tOffsetV2.x) * 360 / (2 * Mathf.PI);
						// Maps Atan2's -180 to 180 range onto 0 to 360. For example, an offset of
						// (-40, 40) gives 135°, which opens SliderPanel, and (0, -50) gives -90 →
						// 270, which matches no case and does nothing.
						rot = (rot + 360) % 360;
						if (rot >= 0 && rot < 90)
						{
							Tab_Click(501);
						}
						else if (rot >= 90 && rot < 180)
						{
							rotaryContrillers.SliderPanel();
						}
						else if (rot >= 180 && rot < 270)
						{
							Tab_Click(502);
						}
						else
						{
						
						}
					}
				}
				else
				{
					if (tOffsetV2.magnitude > 30)
					{
						//左第一象限弧度 范围 -PI~PI   ==》 -180～180
						float rot = Mathf.Atan2(tOffsetV2.y , tOffsetV2.x) * 360 / (2 * Mathf.PI);
						rot = (rot + 360) % 360;
						if (rot >= 0 && rot < 90)
						{
							Tab_Click(501);
						}
						else if (rot >= 90 && rot < 180)
						{
							rotaryContrillers.SliderPanel();
						}
						else if (rot >= 180 && rot < 270)
						{
							Tab_Click(502);
						}
						else
						{
						
						}
					}
				}
			}
			// Clears the hold state on every release, so the next press starts fresh.
			isDesIcon = false;
			time = 0;
			DownMode = false;
		}
	}
	
	/// <summary>
	/// Plays the tab sound and sends a RUNTOSELECTONE message carrying the given type to the UI
	/// receiver.
	/// </summary>
	void Tab_Click(int type)
	{
		//界面tab按钮点击
		Global.PlayTabSound();
		InterSource.Msgparam msg = new InterSource.Msgparam();														
		msg.msgType = InterSource.MsgCode.RUNTOSELECTONE;
		msg.param = type;
		rotaryContrillers.mUIMsgReceive.uiToui(msg);
	}
	
	void Drag()
	{
		//竖屏时拖动显示问题
		Ray mouseRay = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
		// The mask follows the pointer in world space, with z fixed at -1 to match the reset
		// position used in OnPress.
		Vector3 newPos = mouseRay.origin;
		newPos.z = -1;
		rotaryButton.Maskbg.gameObject.transform.position = newPos;
	}
	
	private void PageBecomeSmall()
	{
		// Stopping running tweens first keeps a quick press and release from stacking scale and
		// move animations.
		iTween.Stop(rotaryContrillers.tip1Lbl.gameObject);
		iTween.ScaleTo(rotaryContrillers.tip1Lbl.gameObject,
			iTween.Hash("scale", new Vector3(.8f, .8f, .8f),
			"islocal", true,
			"easeType", iTween.EaseType.linear,
			"time", 0.1f));
		
		if(RotaryContrillers.JoyDir == RotaryContrillers.Dir.Right)
		{
			iTween.MoveTo(rotaryContrillers.tip1Lbl.gameObject,
				iTween.Hash("position", new Vector3(25, 107, 0),
				"islocal", true,
				"easeType", iTween.EaseType.linear,
				"time", 0.1f));
		}
		else
		{
			iTween.MoveTo(rotaryContrillers.tip1Lbl.gameObject,
				iTween.Hash("position", new Vector3(-145, 105, 0),
				"islocal", true,
				"easeType", iTween.EaseType.linear,
				"time", 0.1f));
		}
	}
	
	private void PageBecomeBig()
	{
		iTween.Stop(rotaryContrillers.tip1Lbl.gameObject);
		iTween.ScaleTo(rotaryContrillers.tip1Lbl.gameObject,
			iTween.Hash("scale", new Vector3(1, 1, 1),
			"islocal", true,
			"easeType", iTween.EaseType.linear,
			"time", 0.1f));
		
		if(RotaryContrillers.JoyDir == RotaryContrillers.Dir.Right)
		{
			iTween.MoveTo(rotaryContrillers.tip1Lbl.gameObject,
				iTween.Hash("position", new Vector3(20, 107, 0),
				"islocal", true,
				"easeType", iTween.EaseType.linear,
				"time", 0.1f));
		}
		else
		{
			iTween.MoveTo(rotaryContrillers.tip1Lbl.gameObject,
				iTween.Hash("position", new Vector3(-150, 105, 0),
				"islocal", true,
				"easeType", iTween.EaseType.linear,
				"time", 0.1f));
		}
	}
}
