/*
 * Keeps the little-map markers in step with the scene. Each refresh moves the red marker to the
 * target and turns it to the target's direction, then places one green marker per qualifying
 * object of the mid display layer. Green markers are children of realShowParent, reused by index.
 * Missing ones come from a pool of inactive instances under greenPool, filled with GreenNum at
 * Start, and surplus children are only hidden. Refreshes run while LittleMap.mapEmergy is set, at
 * most once per 0.14 seconds of accumulated step time.
 */
using System;
using System.Collections.Generic;
using System.Web;

using UnityEngine;
using InterMsg;
using AF;

public class LittleMapCamera : MonoBehaviour 
{
    /// <summary>
    /// Size of the initial pool; GreenAlloc instantiates more once it runs dry.
    /// </summary>
    public const int GreenNum = 40;
	public GameObject red;
    public GameObject greenPref;

    public GameObject greenPool;
    public GameObject realShowParent;

    float updatetime = 0;

    List<GameObject> greenLeft = new List<GameObject>(); 
    void InitPool()
    {
        GameObject obj = null;
        for (int i = 0; i < GreenNum; ++i)
        {
            obj = GameObject.Instantiate(greenPref) as GameObject;
            obj.name = "GreenInstance";
            obj.SetActive(false);
            obj.transform.parent = greenPool.transform;
            obj.transform.localScale = Vector3.one;
            greenLeft.Add(obj);
        }
        red.transform.localScale = new Vector3(140f, 140f, 140f);
    }

	// Use this for initialization
	void Start () 
    {
        InitPool();        
	}
	
	// Update is called once per frame
	void Update () 
    {        
	}

    /// <summary>
    /// Each call adds Time.fixedDeltaTime. With a 0.02 step a refresh happens roughly every eighth
    /// call, and then the counter restarts at zero.
    /// </summary>
    public void UpdateCharacterShow() 
    {
        if (!LittleMap.mapEmergy) //不需要刷新数据
        {
            return;
        }
        updatetime += Time.fixedDeltaTime;
        if (updatetime > 0.14)
        {
            // Copies the world position, then overrides Z in local space, so the red marker
            // follows the target in X and Y at a fixed local depth.
            red.transform.position = DisplayMap.mTarget.transform.position;
            Vector3 pos = red.transform.localPosition;

            pos.z = 100;
            red.transform.localPosition = pos;

            if (!red.activeSelf)
            {
                red.SetActive(true);               
            }

            int num = 0;
            int realChileNum = 0;
            List<Vector3> locs = GetLocs();
            num = locs.Count;
            realChileNum = realShowParent.transform.childCount;
            GameObject obj;
            int cameraLayer = LayerMask.NameToLayer("LittleMap");
            for (int i = 0; i < num; ++i)
            { 
                // Beyond the current children a pooled marker is parented; otherwise child i is
                // reused. With 3 children and 5 locations, children 0 to 2 move and two markers
                // are added.
                if (i >= realChileNum)
                {
                    obj = GreenAlloc();
                    obj.transform.parent = realShowParent.transform;  
					obj.transform.localScale = new Vector3(35f, 35f, 35f);
                    obj.transform.localPosition = locs[i];
                    obj.SetActive(true);
                    obj.layer = cameraLayer;
                }
                else 
                {
                    obj = realShowParent.transform.GetChild(i).gameObject;
                    obj.transform.localPosition = locs[i];
                    obj.SetActive(true);
                    obj.layer = cameraLayer;
                }
            }

            //限制走一个上限数量
            int subNum = realChileNum - num;
            // Hides children past the last location without returning them to the pool. With 5
            // children and 3 locations, children 3 and 4 are hidden; a negative count skips the
            // loop.
            for (int i = 0; i < subNum; ++i)
            {
                realShowParent.transform.GetChild(num + i).gameObject.SetActive(false);
            }

            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }

            updatetime = 0;

            if (DisplayMap.mTarget != null)
            {
                // Direction becomes a Z rotation in 45 degree steps; code 2 gives -90 degrees.
                int dircode = DisplayMap.mTarget.mPlayer.Direction;
                red.transform.localEulerAngles = new Vector3(0, 0, dircode * -45);
            }
        }
    }
    /// <summary>
    /// Ghost NPCs always count. Ghost players count only on maps whose ID contains one of two
    /// substrings, and only when their mGhosts entry has a different team name (first map) or guild
    /// name (second) from the main character.
    /// </summary>
    private bool isCouldAdd(DisplayPixesObject disObj) 
    {
        int type = disObj.mObjectType;
        DisplayObjectPlayer obj = null;
        if (type == Character.TYPE_GHOST_NPC)
        {
            return true;
        }
        if (Global.mInterClient.mMap.mMap_ID.Contains("bhlctyc"))
        {
            if (type == Character.TYPE_GHOST_PLAYER)
            {
                obj = (DisplayObjectPlayer)(disObj);
                string objid = obj.mID.ToString();
                if (Global.mInterClient.mMap.mGhosts.ContainsKey(objid))
                {
                    InterGhost igh = (InterGhost)Global.mInterClient.mMap.mGhosts[objid];
                    if (igh.mTeamName != Global.mInterClient.mMainCharacter.mTeamName)
                    {
                        return true;
                    }
                }
            }
        }
        else if (Global.mInterClient.mMap.mMap_ID.Contains("schg"))
        {
            if (type == Character.TYPE_GHOST_PLAYER)
            {
                obj = (DisplayObjectPlayer)(disObj);
                string objid = obj.mID.ToString();
                if (Global.mInterClient.mMap.mGhosts.ContainsKey(objid))
                {
                    InterGhost igh = (InterGhost)Global.mInterClient.mMap.mGhosts[objid];
                    if (igh.mGuildName != Global.mInterClient.mMainCharacter.mGuildName)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    private List<Vector3> GetLocs() 
    {
        List<Vector3> locs = new List<Vector3>();

        List<DisplayPixesObject> objs= DisplayMap.mLayerMid.mObjs;
        DisplayMap.mSceneCharactersNum = 0;
        DisplayObjectPlayer objp;
        // Walks from the end, so the locations, and the children they map to, follow reverse list
        // order.
        for (int i = objs.Count - 1; i >= 0; --i)
        {          
            if (isCouldAdd(objs[i]))
            {
                objp = (DisplayObjectPlayer)objs[i];
                // Y is negated: pixel (120, 80) becomes local (120, -80, 387).
                locs.Add(new Vector3((float)objp.mPixelPositionX, -1 * ((float)(objp.mPixelPositionY)), 387f));
            }
        }           
        return locs;
    }
    private GameObject GreenAlloc() 
    {   
        GameObject obj;
        if (greenLeft.Count > 0)
        {
            obj = greenLeft[0];
            greenLeft.Remove(obj);
        }
        else
        {
            obj = GameObject.Instantiate(greenPref) as GameObject;
            obj.name = "GreenInstanceEx";
            obj.SetActive(false);
            obj.transform.parent = greenPool.transform;
        }
        
        return obj;
    }
    private void GreenDelete(GameObject obj) 
    {
        greenLeft.Add(obj);
        obj.transform.parent = greenPool.transform;
    }
}
