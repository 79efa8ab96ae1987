/*
 * On-screen joystick. A press moves the whole stick under the finger, clears the auto-fight, task
 * and pick-up flags and stops the character. Dragging moves the knob Target within radius, and
 * while dragging, Update turns the knob offset into one of eight directions and sends a MOVE
 * message every frame. Release sends a stop, recentres the knob and returns the stick to its home
 * position. The collider is off while loading shows.
 */
using UnityEngine;
using InterMsg;

public class UIJoystick : MonoBehaviour
{
    public Transform Target;                //控制杆移动精灵
    public float radius;            //控制杆移动范围半径
    public UISprite JoystickRing;      //控制杆底盘精灵
    public UISprite joystickSprite;    //控制杆精灵

    private bool isDrag = false;              //是否拖拽控制杆
    private bool isTouch = false;      //是否触碰控制杆
    Vector3 onDragPos = new Vector3();        //拖拽目标临时坐标
    public bool isAnchorTran = false;           //是否锚点变换，目前的锚点变换是为用户与摇杆换向时需要重新获取游戏面板按钮控制台摇杆锚点，否则位置会不正确
    private Transform MyTransform;          //摇杆锚点UISprite的transform值
    private Vector3 MyPos;                  //摇杆锚点UISprite的localPoistion值
    int angle_Num = 0;                      //摇杆要移动的方向角度值
    public GameMsgReceive _GameMsgReceive;

    Collider mCollider;

    void Awake()
    {
        mCollider = GetComponent<Collider>();
    }

    private InterSource.Msgparam param = new InterSource.Msgparam();
    public UIMsgReceive _UIMsgReceive;
    void Update()
    {
        // Captures the stick's home position once for release to restore; setting isAnchorTran to
        // false makes the next frame capture it again. Release needs this to have run, because
        // MyTransform is only set here.
        if (!isAnchorTran)
        {
            MyTransform = gameObject.transform;
            MyPos = MyTransform.localPosition;

            isAnchorTran = true;
        }
        // While loading shows, the stick is released and stops taking input; the collider comes
        // back once loading ends.
        if (_UIMsgReceive.GameCameraEffect.showLoading && mCollider.enabled)
        {
            OnPress(false);
            mCollider.enabled = false;
        }
        else if (!_UIMsgReceive.GameCameraEffect.showLoading && !mCollider.enabled)
        {
            mCollider.enabled = true;
        }
        if (Input.touchCount < 1)
        {
            // With no active touch and a ring scale x above 175, the stick counts as released and
            // no direction is sent this frame.
            if (JoystickRing.transform.localScale.x > 175)
            {
                OnPress(false);
                return;
            }
        }

        if (isDrag)
        {
            // Atan2 of the negated offset gives -180..180 degrees, truncated and doubled; for y
            // above 0 it is remapped to 720 minus its size. The result spans 0..720, so each
            // 90-wide band below is a 45-degree sector, and BACK wraps across both ends. Example:
            // a knob straight below centre gives atan2(r, 0) = 90, doubled to 180, which is FRONT.
            angle_Num = (int)(Mathf.Atan2(-Target.localPosition.y, -Target.localPosition.x) * 180 / Mathf.PI) * 2;

            if (Target.localPosition.y > 0)
            {
                angle_Num = 360 - Mathf.Abs(angle_Num) + 360;
            }

            param.msgType = (int)GameMsg.MOVE;
            if (angle_Num > 675 || angle_Num <= 45)
            {
                param.msgDirection = (int)GameMsg.BACK;
                sendMsg();
            }
            else if (angle_Num > 45 && angle_Num <= 135)
            {
                param.msgDirection = (int)GameMsg.LEFT;
                sendMsg();
            }
            else if (angle_Num > 135 && angle_Num <= 225)
            {
                param.msgDirection = (int)GameMsg.FRONT;
                sendMsg();
            }
            else if (angle_Num > 225 && angle_Num <= 315)
            {
                param.msgDirection = (int)GameMsg.RIGHT;
                sendMsg();
            }
            else if (angle_Num > 315 && angle_Num <= 405)
            {
                param.msgDirection = (int)GameMsg.LEFTBACK;
                sendMsg();
            }
            else if (angle_Num > 405 && angle_Num <= 495)
            {
                param.msgDirection = (int)GameMsg.FRONTLEFT;
                sendMsg();
            }
            else if (angle_Num > 495 && angle_Num <= 585)
            {
                param.msgDirection = (int)GameMsg.RIGHTFRONT;
                sendMsg();
            }
            else if (angle_Num > 585 && angle_Num <= 675)
            {
                param.msgDirection = (int)GameMsg.BACKRIGHT;
                sendMsg();
            }

        }
    }

    private void sendMsg()
    {
        // Moves are dropped when there is no controlled target or when it is petrified.
        if (DisplayMap.mTarget != null && !DisplayMap.mTarget.mPetrifaction)
        {
            _GameMsgReceive.SendMessage("uiTogame", param);
        }
    }

    private void OnDrag()
    {
        // Ignores drags that did not start with a press on this collider.
        if (!isTouch) return;

        isDrag = true;
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
        Vector3 pos = ray.origin;

        pos.z = 0;
        Target.position = pos;
        float m = Target.localPosition.magnitude;

        if (m > radius)
        {
            // Clamps the knob to the ring, e.g. with radius 60, offset (80, 60) of length 100
            // becomes (48, 36).
            Target.localPosition = Vector3.ClampMagnitude(Target.localPosition, radius);
        }

        DisplayMap.mAutoFightState = 0;
        DisplayMap.mIsDoingTask = false;
        DisplayMap.mIsCrossAuto = false;

        XmlDataParse.PointerStatus = false;     //当玩家使用摇杆操作移动人物时玩家null化鼠标的左键按下状态。
        XmlDataParse.JoystickDown = true;       //当使用摇杆的时候设置为真，使用点击的时候设置为假
        XmlDataParse.BeginPickUp = false;       //任务寻路过程中程序执行开始拾取的逻辑，每次查找是否有物品掉落可以被捡起。如果有的话就停止该动作
        XmlDataParse.mIsGetTask = false;
    }

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            isTouch = true;
            DisplayMap.mIsOutHookPoint = false;
            // Cancels any running tween on the knob before the press takes over.
            iTween.Stop(Target.gameObject);
            if (DisplayMap.mTarget != null)
            {
                DisplayMap.mTarget.StopMove();
            }
            DisplayMap.mAutoFightState = 0;
            DisplayMap.mIsDoingTask = false;
            DisplayMap.mIsCrossAuto = false;

            XmlDataParse.PointerStatus = false;     //当玩家使用摇杆操作移动人物时玩家null化鼠标的左键按下状态。
            XmlDataParse.JoystickDown = true;       //当使用摇杆的时候设置为真，使用点击的时候设置为假
            XmlDataParse.BeginPickUp = false;       //任务寻路过程中程序执行开始拾取的逻辑，每次查找是否有物品掉落可以被捡起。如果有的话就停止该动作
            XmlDataParse.mIsGetTask = false;

            DisplayMap.mIsPickUpItem = 0;

            // Moves the whole stick, not just the knob, under the finger.
            location();

            JoystickRing.alpha = 1;
            joystickSprite.alpha = 1;
        }
        else
        {
            isTouch = false;

            // Direction -1 goes out with the current msgType and only passes through sendMsg's
            // target check; the STOPMOVE below is sent without that check.
            param.msgDirection = -1;
            sendMsg();

            XmlDataParse.JoystickDown = false;

            isDrag = false;
            Target.localPosition = Vector3.zero;    //停止时返给初始位置
            MyTransform.localPosition = MyPos;
            param.msgType = (int)GameMsg.STOPMOVE;

            JoystickRing.alpha = 0.5f;
            joystickSprite.alpha = 0.5f;
            _GameMsgReceive.SendMessage("uiTogame", param);
        }

    }

    private void location()
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
        Vector3 pos = ray.origin;

        pos.z = 0;
        MyTransform.position = pos;
    }
}
