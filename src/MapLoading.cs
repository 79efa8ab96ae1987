/*
 * Drives a loading overlay shown while the game changes maps: a spinning wheel, a dot-cycling
 * caption, a logo and two clouds laid out against four anchors. Awake points the side anchors at
 * the UI camera and takes the DisplayGround from the main camera, Start positions and scales the
 * pieces, and Update animates them every frame. StartLoading and StopLoading start and stop the In
 * and Out coroutines by name. Out and StopLoading end the camera effect and clear DisplayGround's
 * mMapLodingEnterMap flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using AFEngine;

public class MapLoading : MonoBehaviour
{
    public UITexture mLogo;                 //游戏Logo
    public UITexture mLoading;              //转轮
    public UITexture mRightCloud;           //右侧云
    public UITexture mLeftCloud;            //左侧云
    public UILabel LoadingFont;             //加载文字
    private float mStep = 0;
    public BoxCollider box;

    public Transform mTopAnchor;            //上锚
    public Transform mDownAnchor;           //下锚
    public Transform mRightAnchor;          //右锚
    public Transform mLeftAnchor;           //左锚

    private float _time = 0;
    private int _num = 1;
    public CameraEffect mCameraEffect;      //地图加载效果
    private int mCount = 0;                 //记录帧数

    private Vector3 mCameraVector3 = new Vector3(0, 0, 0);
    private DisplayGround mDisplayGround;
    void Awake()
    {
        Global.SetLogo("MapLoading", mLogo, null);
        LoadingFont.transform.localPosition = new Vector3(0, -100);
        mRightAnchor.GetComponent<UIAnchor>().uiCamera = UICamera.mainCamera;
        mLeftAnchor.GetComponent<UIAnchor>().uiCamera = UICamera.mainCamera;
        mDisplayGround = Camera.main.GetComponent<DisplayGround>();
    }

    void Start()
    {
        // Puts the spinner's centre half its width in from the right anchor and half its height up
        // from the bottom anchor, so it sits wholly inside the bottom-right corner.
        mLoading.transform.localPosition = new Vector3(mRightAnchor.localPosition.x - mLoading.width / 2, mDownAnchor.localPosition.y + mLoading.height / 2, 0);
        // Cloud scale grows with screen height but never drops below 1: a 768-pixel screen gives
        // 768/768 + 0.2 = 1.2, while 480 gives 0.825, which is raised to 1.
        float t_ratio = (float)Screen.height / 768f + 0.2f;
        t_ratio = t_ratio < 1 ? 1 : t_ratio;
        box.size = new Vector3((int)(mRightAnchor.localPosition.x - mLeftAnchor.localPosition.x), (int)(mTopAnchor.localPosition.y - mDownAnchor.localPosition.y), 0);
        mRightCloud.transform.localPosition = new Vector3(mRightAnchor.localPosition.x, 0, 0);
        mLeftCloud.transform.localPosition = new Vector3(mLeftAnchor.localPosition.x, 0, 0);
        mRightCloud.transform.localScale = new Vector3(t_ratio * UICamera.mainCamera.orthographicSize, t_ratio * UICamera.mainCamera.orthographicSize, 1);
        mLeftCloud.transform.localScale = mRightCloud.transform.localScale;
    }

    void Update()
    {
        mLoading.transform.eulerAngles -= new Vector3(0, 0, 1 * 20);

        // Dividing by timeScale turns scaled frame time back into real time, so the dots advance
        // about every 0.7 real seconds even when the game is slowed or sped up.
        _time += Time.deltaTime / Time.timeScale;
        if (_time > 0.7f)
        {
            _time = 0;
            _num++;
            _num = _num > 3 ? 1 : _num;
            switch (_num)
            {
                case 1:
                    LoadingFont.text = "传送中.";
                    break;
                case 2:
                    LoadingFont.text = "传送中..";
                    break;
                case 3:
                    LoadingFont.text = "传送中...";
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 开始加载界面隐藏地图
    /// </summary>
    public void StartLoading()
    {
        // Stopping Out first keeps a running fade-out from lowering the cloud alpha again right
        // after it is reset to 1 below.
        this.StopCoroutine("Out");
        mRightCloud.alpha = 1;
        mLeftCloud.alpha = 1;
        mLogo.alpha = 1;
        mRightCloud.transform.localPosition = mRightAnchor.localPosition;
        mLeftCloud.transform.localPosition = mLeftAnchor.localPosition;
        this.StartCoroutine("In");
    }

    /// <summary>
    /// Raises the logo alpha by 0.05 per frame until it reaches 1; because StartLoading sets the
    /// alpha to 1 before starting it, the loop ends on its first pass.
    /// </summary>
    private IEnumerator In()
    {
        bool loading = true;
        while (loading)
        {
            if (mLogo.alpha < 1)
            {
                mLogo.alpha += 0.05f;
                if (mLogo.alpha >= 1)
                {
                    mLogo.alpha = 1;
                    loading = false;
                }
            }
            else
                loading = false;
            yield return false;
        }
    }

    public void StopLoading()
    {
        this.StopCoroutine("In");
        mCameraEffect.Over();
        mDisplayGround.mMapLodingEnterMap = false;
    }

    /// <summary>
    /// Holds mMapLodingEnterMap true while both clouds fade by 0.05 per frame; from alpha 1 that
    /// takes about 13 frames to reach 0.35, after which it ends the camera effect and clears the
    /// flag.
    /// </summary>
    private IEnumerator Out()
    {
        bool loading = true;
        mDisplayGround.mMapLodingEnterMap = true;
        while (loading)
        {
            if (mRightCloud.alpha > 0.35f)
            {
                mRightCloud.alpha -= 0.05f;
                mLeftCloud.alpha -= 0.05f;
            }
            else
            {
                mCameraEffect.Over();
                mDisplayGround.mMapLodingEnterMap = false;
                loading = false;
            }
            yield return false;
        }
    }

    /// <summary>
    /// Counts mCount down once per call: while it stays positive the camera moves by
    /// mCameraVector3, on the call where it reaches 0 the camera snaps to GetCameraPos, and below 0
    /// nothing happens.
    /// </summary>
    private void SetCameraPos()
    {
        mCount--;
        if (mCount == 0)
        {
            Camera.main.transform.localPosition = GetCameraPos(DisplayMap.GameCameraSize);
        }
        else if (mCount > 0)
        {
            Camera.main.transform.localPosition += mCameraVector3;
        }
    }

    /// <summary>
    /// Returns a camera position near the target, clamped so a view of half-width mWidth *
    /// CameraSize and half-height mHeight * CameraSize stays inside the map; with no target it
    /// starts from 0, 0.
    /// </summary>
    private Vector3 GetCameraPos(float CameraSize)
    {
        Vector3 pos;
        int mx, my;
        if (DisplayMap.mTarget != null)
        {
            mx = DisplayMap.mTarget.mPixelPositionX + 6;
            my = DisplayMap.mTarget.mPixelPositionY + (16 * -1) - 8;
        }
        else
        {
            mx = 0;
            my = 0;
        }
        int CameraWidth = (int)(DisplayMap.mWidth * CameraSize);
        int CameraHeight = (int)(DisplayMap.mHeight * CameraSize);

        if (mx < CameraWidth)
        {
            mx = CameraWidth;
        }
        if (my < CameraHeight)
        {
            my = CameraHeight;
        }
        // A map narrower than the view centres the camera; otherwise x is capped at the right
        // edge. Example: CameraWidth 480 and map width 2000 cap x 1806 to 1520, while map width
        // 800 gives 400.
        if (mDisplayGround.mMapRealWidth < CameraWidth * 2)
        {
            mx = mDisplayGround.mMapRealWidth / 2;
        }
        else if (mx > mDisplayGround.mMapRealWidth - CameraWidth)
        {
            mx = mDisplayGround.mMapRealWidth - CameraWidth;
        }
        if (mDisplayGround.mMapRealHeight < CameraHeight * 2)
        {
            my = mDisplayGround.mMapRealHeight / 2;
        }
        else if (my > mDisplayGround.mMapRealHeight - CameraHeight)
        {
            my = mDisplayGround.mMapRealHeight - CameraHeight;
        }
        pos = new Vector3(mx, -my, Camera.main.transform.localPosition.z);

        return pos;
    }
}
