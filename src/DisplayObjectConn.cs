/*
 * Shows an animated map-entrance marker with a name label. SetMapConnData stores the grid cell and
 * label text. FixedUpdate then steps through four sprite frames from the shared
 * DisplayMap.mMapconnVDD source once every 120 ms. Start must cache the transform before the first
 * placement. FixedUpdate does nothing until SetMapConnData has set an x above zero.
 */
using System;
using UnityEngine;

public class DisplayObjectConn : DisplayPixesObject
{
    public UnityEngine.Vector2 pt = new UnityEngine.Vector2(0f, 0f);
    public int mCurID;
    public int mMapconnX;
    public int mMapconnY;
    public string mDesName = string.Empty;
    private int mUpdateTime;
    public tk2dSprite mMapConn;
    public UILabel mMapconnName;

    private tk2dSpriteCollectionData atlasData;
    Transform mMyTransform;

    /// <summary>
    /// Frame names, indexed by mCurID, which wraps from 3 back to 0.
    /// </summary>
    private static string[] IntToStringArray = new string[] { "0", "1", "2", "3" };

    void Start()
    {
        mMyTransform = transform;
    }

    public void SetMapConnData(string name, int x, int y)
    {
        mMapconnName.text = name + "入口";
        mMapconnX = x;
        mMapconnY = y;
        // The suffixed text is passed in, so the name match below runs against it.
        ScMapCon(mMapconnName.text, x, y, mMapconnName);
    }

    public void ScMapCon(string name, int x, int y, UILabel label)
    {
        if (name.Contains("皇城宫殿"))
        {
            // For example, cell (27,22) picks the first label and (28,22) picks the second.
            if (x < 28 && y > 21)
            {
                label.text = "皇城宫殿正门";
            }
            else
            {
                label.text = "皇城宫殿侧门";
            }
        }
    }

    void FixedUpdate()
    {
        if (mMapconnX <= 0)
            return;
        // Only the remainder past 120 is kept. At 20 ms per step, the sixth step reaches 120,
        // advances the frame and resets to 0.
        mUpdateTime += (int)(Time.deltaTime * 1000.0f);
        if (mUpdateTime < 120)
            return;
        mUpdateTime -= 120;
        if (DisplayMap.mMapconnVDD != null && DisplayMap.mMapconnVDD.getAF() != null)
        {
            InterSource.VDD vdd = DisplayMap.mMapconnVDD;
            mCurID++;
            if (mCurID >= 4)
                mCurID = 0;

            if (mMapConn != null)
            {
                bool isChange = false;
                // The atlas is fetched only once. Whole-object placement happens only if the
                // sprite used a different collection at that moment.
                if (atlasData == null)
                {
                    atlasData = vdd.getAF().GetComponent<tk2dSpriteCollectionData>();
                    if (mMapConn.Collection != atlasData)
                    {
                        isChange = true;
                        mMapConn.SetSprite(atlasData, IntToStringArray[mCurID]);
                        mMapConn.transform.localScale = new Vector3(100, 100, 1);

                        pt.x = mMapconnX * BackGround.MAP_GRID_WIDTH;
                        pt.y = mMapconnY * BackGround.MAP_GRID_HEIGHT;
                        mMyTransform.localPosition = new Vector3(pt.x + 23f, -pt.y + 140f, -0.5f);
                        mMyTransform.localScale = Vector3.one;
                    }                         
                }
                if (!isChange)
                {
                    mMapConn.SetSprite(IntToStringArray[mCurID]);
                }

                int x = vdd.getPX(mCurID);
                int y = vdd.getPy(mCurID);
                // 当 Desx = x 时
                int desx = 24 - (24 - x);
                int desy = 16 - (16 - y);
                mMapConn.transform.localPosition = new Vector3(desx - 20, -desy, 0);
            }
        }
    }
}
