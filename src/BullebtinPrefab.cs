/*
 * A bulletin list entry that shows either a text title (type "21") or a remote image (type "22").
 * SetData stores the target and data, switches which child panel is visible and, for images,
 * starts SetTexture. SetTexture reads the image from a local cache file if present, otherwise
 * downloads it, shows it and writes the bytes to that cache. Update spins the loading indicator
 * while ShowLoading is set and cycles arrows on the detail label. CheckDetail_Click sends the
 * stored data back to the target object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class BullebtinPrefab : MonoBehaviour
{
	public UILabel mName;
	public UILabel CheckLabel;
	public UITexture mTexture;
	public UITexture BG;
	public Transform LoadingRound;
	
	private GameObject mTarget;
	private BullentinData mData;
    	private int ArrowCount = 0;
	private float ArrowCountTime = 0.3f;
    	private float CheckLabelChangeTime = 0.0f;
	/// <summary>
	/// Starts true so the spinner turns as soon as the entry is active; only a successful image
	/// load in SetTexture clears it.
	/// </summary>
	private bool ShowLoading = true;
	private float LoadingTime = 0f;
    	#region 初始化
	void Update()
	{
		if (ShowLoading)
		{
			if (!LoadingRound.gameObject.activeSelf)
				LoadingRound.gameObject.SetActive(true);
			// Dividing by timeScale turns scaled delta time back into real time, so the animations
			// keep their speed when the game is slowed.
			LoadingTime += Time.deltaTime / Time.timeScale;
			if (LoadingTime >= 0.01f)
			{
				LoadingTime = 0f;
				// Rotates 8 degrees clockwise each time 0.01 s has gathered, at most once per
				// frame.
				LoadingRound.Rotate(new Vector3(0, 0, -8));
			}
		}
    		CheckLabelChangeTime += Time.deltaTime / Time.timeScale;
    		if (CheckLabelChangeTime >= this.ArrowCountTime)
        	{
        		CheckLabelChangeTime = 0f;
            		// ArrowCount cycles 0 to 3, adding zero to three arrows; at 0.3 s per step, a
            		// full cycle takes 1.2 s.
            		switch (ArrowCount)
            		{
                		case 0:
                  	  		CheckLabel.text = "查看详情";
                    			break;
               			case 1:
                   			CheckLabel.text = "查看详情 >";
                    			break;
                		case 2:
                    			CheckLabel.text = "查看详情 >>";
                    			break;
                		case 3:
                    			CheckLabel.text = "查看详情 >>>";
                   			break;
            		}
            		ArrowCount++;
           	 	if (ArrowCount > 3)
                		ArrowCount = 0;
        	}
	}
    	#endregion
    	#region 方法
	public void SetData(GameObject obj, BullentinData data)
	{
		// Data for an inactive target is dropped, and any previously stored target and data are
		// kept.
		if (!obj.activeInHierarchy)
			return;
		mTarget = obj;
		mData = data;
		// Any other type only stores the target and data without changing the layout.
		switch (data.Type)
		{
			case "21":
				CheckLabel.GetComponent<BoxCollider>().enabled = true;
                		mName.transform.parent.gameObject.SetActive(true);
                		mTexture.transform.parent.gameObject.SetActive(false);
                		mName.text = TipStringHander(data.title);
				break;
			case "22":
				mTexture.GetComponent<BoxCollider>().enabled = true;
                				mName.transform.parent.gameObject.SetActive(false);
                				mTexture.transform.parent.gameObject.SetActive(true);
                				ShowLoading = true;
                if (gameObject.activeInHierarchy)
                {
                    StopCoroutine("SetTexture");
                    StartCoroutine(SetTexture(data.textureUrl));
                }
				break;
		}
	}
	
	public void CheckDetail_Click()
	{
		if (mTarget != null && mData != null)
			mTarget.SendMessage("ShowDetail_Click", mData);
	}
	
	private IEnumerator SetTexture(string url)
    {
		// The cache file is named after the last URL segment, so URLs ending in the same file name
		// share one cache file.
		string localpath = Global.APP_Path + "/cache1/data/notice/" + GetFileName(url);
		if(File.Exists(localpath))
		{
			mTexture.mainTexture = Global.byte2texture(Global.ReadBytes(localpath));
            		mTexture.MakePixelPerfect();
            		// Each axis is clamped separately, so an image wider than 866 loses its aspect
            		// ratio unless its height also exceeds 164.
            		if (mTexture.width > 866)
                			mTexture.width = 866;
			if (mTexture.height > 164)
                			mTexture.height = 164;
			ShowLoading = false;
			LoadingRound.gameObject.SetActive(false);
		}
		else
		{
	       WWW getData = new WWW(url);
	        yield return getData;
	        // On a download error nothing is shown, so the spinner keeps turning.
	        if (getData.error != null)
	        {
	             Debug.Log(getData.error);
	        }
	        else
	        {
	           mTexture.mainTexture = Global.byte2texture(getData.bytes);
	            	mTexture.MakePixelPerfect();
	            	if (mTexture.width > 866)
	                		mTexture.width = 866;
	            	if (mTexture.height > 164)
	                		mTexture.height = 164;
				ShowLoading = false;
				LoadingRound.gameObject.SetActive(false);
				//保存图片到本地
				Global.WriteBytes(localpath, getData.bytes);
	        }
		}
       
    	}
	
	/// <summary>
	/// Keeps month and day from the part before the first space, each without one leading zero,
	/// joined by a dot: month 03, day 08 gives "3.8".
	/// </summary>
	private string GetShortTime(string time)
	{
		if(!string.IsNullOrEmpty(time) && time.Contains(" "))
		{
			string tempStr = time.Split(' ')[0];
			if (tempStr.Contains("-"))
			{
				string tempMonth = tempStr.Split('-')[1];
				if (tempMonth.Substring(0, 1) == "0")
                    			tempMonth = tempMonth.Substring(1);
                string tempDay = tempStr.Split('-')[2];
                if (tempDay.Substring(0, 1) == "0")
                    			tempDay = tempDay.Substring(1);
                time = tempMonth + "." + tempDay;
			}
		}
		return time;
	}
	
	private string TipStringHander(string desp)
    {
       if (!string.IsNullOrEmpty(desp))
           desp = desp.Replace("[br]", "\n");
       return desp;
    }
	
	private string GetFileName(string path)
	{
		// Returns the text after the last '/', e.g. "a/b.png" gives "b.png"; a path with no '/'
		// gives an empty string.
		string[] tempValue = path.Split('/');
   		int tempLength = tempValue.Length;
    		if (tempLength > 1)
        		return tempValue[tempLength - 1];
    		return string.Empty;
	}

    #endregion


    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
