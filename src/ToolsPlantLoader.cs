/*
 * Runs a timed "collect plant" action for the main character, using state shared through the
 * static DisplayMap fields. While DisplayMap says a collect is in progress and no target is set,
 * Update retries StartToCollectPlant about once a second. That call picks the nearest living ghost
 * with the sought name, walks toward it when it is far, and otherwise calls SetLoadingProcess to
 * face it and show a progress bar. Update then fills the bar and, once it is full, sends
 * CollectPlant to the server and clears the target fields. The bar is cancelled when the plant
 * dies, when the target is cleared, or on HP loss during a special collect.
 */
using UnityEngine;
using System.Collections.Generic;
using AFEngine;
using InterMsg;

public class ToolsPlantLoader : MonoBehaviour
{
    public List<UISprite> mPercentSprite = new List<UISprite>();
	public GameObject mPlantLoading;
	public UILabel mPercentLabel;
	public bool mShowLoading = false;
    public bool mWaitPlantRefresh = false;
    /// <summary>
    /// Real seconds since the last collect attempt; it resets to zero after reaching 1.
    /// </summary>
    public float mCollectTime = 0f;
    private float mPlantTime = 0f;
	private	float mUpdateTime = 0f;
    /// <summary>
    /// True when the plant's max HP is anything but 1; only these loads are cancelled by HP loss.
    /// </summary>
    private bool isSpecialCollect = false;
    
    void OnEnable()
    {
        MsgDispatch.AddListener(MsgID.MsgMainCharacterHpChange, OnMainCharacterHpChange);
    }
    
    void OnDisable()
    {
        MsgDispatch.RemoveListener(MsgID.MsgMainCharacterHpChange, OnMainCharacterHpChange);
    }

    /// <summary>
    /// The parameter is a bool that is true when HP went up, so only a decrease can interrupt
    /// collecting.
    /// </summary>
    void OnMainCharacterHpChange(object param)
    {
        bool IsHpAdd = (bool)param;
        
        if (IsHpAdd)
            return;
        
        if(mShowLoading && isSpecialCollect)
		{
			StopLoading();
		}
    }
	
	public void Update()
	{
		// Leaving task mode clears the collecting flag, which stops the retry loop below.
		if(!DisplayMap.mIsDoingTask)
		{
			DisplayMap.mIsCollecting = false;
		}
		
        if (DisplayMap.mIsCollecting && DisplayMap.mTarget.AttackTarget == null)  
        {
			if(mCollectTime < 1f)
			{
            	// Dividing by timeScale undoes the scaling in deltaTime, so the wait runs in real
            	// time whatever the game speed.
            	mCollectTime += Time.deltaTime / Time.timeScale;
			}
			else
			{
				mCollectTime = 0f;
				StartToCollectPlant();
			}			
        }
		
		if (mShowLoading && DisplayMap.mTarget.AttackTarget != null && mPlantTime > 0)
		{
			if(mUpdateTime < mPlantTime)
			{
				if(IsPlantDead())
				{
					StopLoading();
				}
				else
				{
					mUpdateTime += Time.deltaTime / Time.timeScale ;
					
					// For example, mPlantTime 3 and mUpdateTime 1.5 give (150/3) = 50 %.
					int ratio = (int)((mUpdateTime*100)/mPlantTime);
					
					// The last frame can push mUpdateTime past mPlantTime, so the shown value is
					// clamped.
					if(ratio > 100)
					{
						ratio = 100;
					}
					
					mPercentLabel.fontSize = 20;
					mPercentLabel.text = ratio.ToString() + " %";

					UISprite sprite = mPercentSprite[0];

                    // Both sprites get the same fraction, from 0 up to 1.
                    float percent = mUpdateTime / mPlantTime;
                    mPercentSprite[1].fillAmount = percent;
                    
					sprite.fillAmount = percent;
				}
			}
			else
			{
				mShowLoading = false;
				mPlantTime = 0f;
				mUpdateTime = 0f;
				mPlantLoading.SetActive(false);
				// The request is sent before mLastFindTargetID is zeroed, because it needs that
				// ID.
				Global.mInterClient.CollectPlant(DisplayMap.mLastFindTargetID);
				DisplayMap.mLastFindTargetName = string.Empty ;
				DisplayMap.mLastFindTargetID = 0;
				DisplayMap.mTarget.AttackTarget = null;
			}
		}
		
		// Cancels the bar if something else cleared the target while loading.
		if (mShowLoading && DisplayMap.mTarget.AttackTarget == null && mPlantTime > 0)
		{
			StopLoading();
		}
	}
	
	public void StopLoading()
	{
		mShowLoading = false;
		mPlantTime = 0f;
		mUpdateTime = 0f;
		mPlantLoading.SetActive(false);
	}
	
	/// <summary>
	/// Scans the shared ghost table under its lock. It returns false when the target ID is no
	/// longer present.
	/// </summary>
	public bool IsPlantDead()
	{
		lock(Global.mInterClient.mMap.mGhosts)
		{
	         foreach (InterGhost ghost in Global.mInterClient.mMap.mGhosts.Values) 
			 {                			  
				  if(ghost.mID == DisplayMap.mLastFindTargetID)
				  {
					  if(ghost.mDead == 1)
					  {
						  return true;
					  }
					  break;
				  }
	         }
		}
		return false;
	}
	
	public void SetLoadingProcess()
	{
		if(DisplayMap.mTarget.AttackTarget == null)
		{
			return;
		}
		
	    // The turn is applied locally and sent to the server only when the facing actually
	    // changes.
	    int dir = DisplayMap.mTarget.attackDirHander(DisplayMap.mTarget.AttackTarget.mLogicPositionX, DisplayMap.mTarget.AttackTarget.mLogicPositionY);
        
        if (DisplayMap.mTarget.mPlayer.Direction != dir)
        {
            DisplayMap.mTarget.trun(dir);
            DisplayMap.mTarget.mPlayer.Direction = dir;
            Global.mInterClient.Turn(dir);
        }

		mPlantLoading.SetActive(true);
		mShowLoading = true;
        // The target's max HP is used as the collect duration in seconds.
        mPlantTime = ((DisplayObjectPlayer)DisplayMap.mTarget.AttackTarget).mMaxHp;
        isSpecialCollect = !(mPlantTime == 1f);
	}

    /// <summary>
    /// When the stored status for this character is nonzero, it closes the mount, stores 0 and
    /// schedules UpMount 5.5 s later. CancelInvoke keeps at most one pending call.
    /// </summary>
    public void DownMount()
	{
		if(DisplayMap.mTarget != null)
		{
			int mountStatus = PlayerPrefs.GetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName);
			if(mountStatus != 0)
			{
				DisplayMap.mTarget.mMountClose = true;
				PlayerPrefs.SetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName, 0);			
				CancelInvoke("UpMount");
				Invoke("UpMount", 5.5f);
			}		
		}
	}
	
	/// <summary>
	/// Restores the mount only if the stored status is still 0.
	/// </summary>
	private void UpMount()
	{
		if(DisplayMap.mTarget != null)
		{
			int mountStatus = PlayerPrefs.GetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName);
			if(mountStatus == 0)
			{
				DisplayMap.mTarget.mMountClose = false;
				PlayerPrefs.SetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName, 1);			
			}		
		}
	}
	
	public void StartToCollectPlant()
	{
		if(DisplayMap.mTarget == null)
		{
			return;
		}
        InterGhost mInterGhost = FindNearestTarget(DisplayMap.mLastFindTargetName);
        
        if (mInterGhost != null)
        {
            DisplayMap.mTarget.AttackTarget = DisplayMap.mLayerMid.find_object(mInterGhost.mID);
			// Stored so that IsPlantDead and the final CollectPlant refer to this same ghost.
			DisplayMap.mLastFindTargetID = mInterGhost.mID;
            
            Vector2 destination = new Vector2(mInterGhost.mX, mInterGhost.mY);
            Vector2 Now = new Vector2(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY);
            float distance = Vector2.Distance(destination, Now);

            // Beyond one logic unit, the character walks to a point near the plant and returns.
            // The next retry from Update starts loading once it is close.
            if (distance > 1)
			{
                Vector2 vec = DisplayMap.FindNpcPointHandle(mInterGhost.mX, mInterGhost.mY);
				DisplayMap.mTarget.Goto((int)vec.x, (int)vec.y);
                return;
			}

            SetLoadingProcess();
        }
	}
	
	/// <summary>
	/// Returns null when no living ghost has that exact name.
	/// </summary>
	public InterGhost FindNearestTarget(string name)
    {	
        List<InterGhost> mGhosts = new List<InterGhost>();
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterGhost ghost in Global.mInterClient.mMap.mGhosts.Values)
            {
				if(ghost.mName == name)
				{
					if(ghost.mDead == 1)
						continue;
					
					mGhosts.Add(ghost);				
				}
            }
        }

        if (mGhosts.Count <= 0)
        {
			return null;
        }
		
		InterGhost minTarget = mGhosts[0];
        Vector2 destination = new Vector2(0, 0);
        Vector2 Now = new Vector2(0, 0);

        // Each candidate is checked against the current best by distance from the player; on a tie
        // the earlier one is kept.
        for (int i = 1; i < mGhosts.Count; i++)
        {
            InterGhost target = mGhosts[i];
			
            destination.x = minTarget.mX;
            destination.y = minTarget.mY;
            Now.x = target.mX;
            Now.y = target.mY;
            
			if (Vector2.Distance(new Vector2(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY), Now) < Vector2.Distance(new Vector2(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY), destination))
			{
			    minTarget = target;
			}
        }
		mGhosts.Clear();
        return minTarget;
    }
}
