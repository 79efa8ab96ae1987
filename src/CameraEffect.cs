using System.Collections;
using UnityEngine;
using InterMsg;
public class CameraEffect : MonoBehaviour
{	
	public Camera GameCamera;
	public BlurEffect blur;
	public bool showLoading = false;
	public bool bool_Twirl = false;
    public bool DelyPlayNpcSound = false;
    public string NpcName=string.Empty;
    public Vector3 NpcPos;
	public Transform MainPanel;
	public GameMsgReceive GameMsgRec;
    public XmlDataParse _XmlDataParse;
    public static int mNPCID = 0;
    GameObject MapLoading;
    MapLoading mMapLoading;

    public void StartInstantiate()
    {
      
            if (!showLoading)
            {
                showLoading=true;
                if (MapLoading == null)
                {
                    MapLoading = (GameObject)Instantiate(Resources.Load("MapLoading/Prefab/MapLoadingPanel"));
                    mMapLoading = MapLoading.GetComponent<MapLoading>();
                    mMapLoading.mCameraEffect = this;
                    MapLoading.transform.parent = MainPanel;
                    MapLoading.transform.localScale = Vector3.one;
                    MapLoading.transform.localPosition = Vector3.zero;
                    mMapLoading.StartLoading();
                }
            }
    }


	public void Shake(){
        iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash("z", 3, "time", .3f, "LoopType", "pingPong"));
		Invoke("StopShake",0.9f);
	}
	void StopShake(){
        iTween.Stop(Camera.main.gameObject,false);
        this.gameObject.transform.eulerAngles = Vector3.zero ;
	}

    IEnumerator InWait()
    {
        while (blur.iterations > 0)
        {
            blur.iterations--;
            yield return false;
        }
        Over();
    }


    IEnumerator OutWait()
    {
        while (blur.iterations < 3)
        {
            blur.iterations++;
            yield return false;
        }
        blur.iterations = 3;
    }
    public void InMap()
    {
        StartCoroutine(MoveIn());
    }

    IEnumerator MoveIn()
    {
            yield return (MapLoading!=null);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            if (mMapLoading != null)
            {
                mMapLoading.StopLoading();
            }
    }
    public void DestroyMapLoading()
    {
        Camera.main.orthographicSize = DisplayMap.GameCameraSize;
        GameMsgRec.mUIMsgRec._DisplayGround.mMapLodingEnterMap = false;
        Over();
    }

    public void Over(){
        if (DisplayMap.mIsFlyTo)
        {
            DisplayMap.mIsFlyTo = false;
            InterClientEvent.Call_PLAYER_GOTO_END(null);   //传送回调事件
            AFEngine.MsgDispatch.SendMsg("ui" + 32899, null);//隐藏加载界面
        } 
        if (MapLoading != null){
            Destroy(MapLoading);
        }   
        showLoading = false ;
        MapLoading = null;

        if (UIMsgReceive.Liveaddpoint > 0)
        {
            _XmlDataParse.doAddLivenessAnim();
        }
        DisplayMap.mIsStopDoingSth = false;

        if (DisplayMap.mIsCrossAuto)
        {
            DisplayMap.CrossAutoFindRoad(DisplayMap.mLastFindMap, DisplayMap.mLastFindMapX, DisplayMap.mLastFindMapY, DisplayMap.mLastFindTargetName, DisplayMap.mWalk, DisplayMap.mFlyToFight);
        }
        else if (DisplayMap.mFlyToFight)
        {
            DisplayMap.mFlyToFight = false;
            DisplayMap.mAutoFightState = 2;
            DisplayMap.mStartFindTarget = true;
        }
        if (this.DelyPlayNpcSound)
        {
            this._XmlDataParse.PlayNpcSound(NpcName, NpcPos);
            this.DelyPlayNpcSound = false;
            this.NpcName = string.Empty;
            NpcPos = Vector3.zero; 
        }
    }
}
