/*
 * Fills one ranking row from either a JSON record or a colon-separated string; both inputs pass
 * through Init, which clears the highlight, writes the labels and picks the rank and VIP icons.
 * ShowLight runs a short fade-in and fade-out on two side sprites and then calls the stored
 * callback. Whenever the row is filled, a coroutine waits until the name label has a bitmap font
 * and then moves the VIP icon to just past the end of the name.
 */
using UnityEngine;
using System.Collections;
using AFEngine;
using InterMsg;

public class RMBRankingItem : MonoBehaviour
{
    public UILabel labelRank;
    public UILabel labelName;
    public UILabel labelJob;
    public UILabel labelLevel;
    public UILabel labelCharge;
    public UISprite spriteRankIcon;
    public UISprite spriteVipIcon;
    public UISprite lightLeft;
    public UISprite lightRight;
    /// <summary>
    /// Set by ShowLight and called once when BeginLight runs to the end.
    /// </summary>
    private LightCallBack callback;

    public delegate void LightCallBack();

    void Start()
    {
        StartCoroutine(AdjustVipIconPosition());
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// The coroutine is started by name so that a repeated call, or Init, can stop it with
    /// StopCoroutine("BeginLight"); on an inactive object nothing starts and the callback is not
    /// called.
    /// </summary>
    public void ShowLight(LightCallBack callback)
    {
        this.callback = callback;
        if (gameObject.activeInHierarchy)
        {
            StopCoroutine("BeginLight");
            StartCoroutine("BeginLight");
        }
    }

    IEnumerator BeginLight()
    {
        // Frames 1 to 15 raise alpha from 1/15 (about 0.07) to 1.0, and frames 16 to 30 lower it
        // from about 0.93 to 0. Each step waits 1/60 s, so the glow lasts about half a second.
        int nowFrame = 1;
        while (nowFrame <= 15f)
        {
            float theAlpha = nowFrame / 15f;
            lightLeft.alpha = theAlpha;
            lightRight.alpha = theAlpha;
            nowFrame++;
            yield return new WaitForSeconds(1 / 60f);
        }

        while (nowFrame <= 30f)
        {
            float theAlpha = 1 - (nowFrame - 15f) / 15f;
            lightLeft.alpha = theAlpha;
            lightRight.alpha = theAlpha;
            nowFrame++;
            yield return new WaitForSeconds(1 / 60f);
        }
        // Reached only if the fade was not stopped first by Init or by another ShowLight.
        callback();
    }

    public void InitWithJsonData(int rank, JsonData jData)
    {
        string name = jData["chrname"].ToString();
        string job = jData["job"].ToString();
        string level = jData["lv"].ToString();
        string number = jData["num"].ToString();
        // Only a value of exactly 1 counts as VIP, and int.Parse throws if the field is not
        // numeric.
        bool isVip = int.Parse(jData["vip"].ToString()) == 1;
        Init(rank, name, job, level, number, isVip);
    }

    public void InitWithStringData(int rank, string data)
    {
        // The fields read are 0 name, 1 job, 3 level, 4 prefix value, 5 number and 6 VIP flag, and
        // index 2 is skipped. RemoveEmptyEntries drops empty fields, which shifts every later
        // index. For example, "A:100:x:50:2:999:1" gives level "[2转]50".
        string[] info = data.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
        string name = info[0];
        string job = info[1];
        string level = info[3];
        string zhuanshengLevel = info[4];
        string number = info[5];
        bool isVip = int.Parse(info[6]) == 1;
        if (!zhuanshengLevel.Equals("0"))
        {
            level = "[" + zhuanshengLevel + "转]" + level;
        }
        Init(rank, name, job, level, number, isVip);
    }

    private void Init(int rank, string name, string job, string level, string number, bool isVip)
    {
        // Stops any running glow and zeroes both alphas, so a reused row does not keep a previous
        // highlight.
        StopCoroutine("BeginLight");
        lightLeft.alpha = 0f;
        lightRight.alpha = 0f;
        labelRank.text = rank.ToString();
        labelName.text = name;
        TranslateJob(job);
        labelLevel.text = level;
        labelCharge.text = number;
        spriteVipIcon.gameObject.SetActive(isVip);
        CheckShowRankIcon(rank);
        if (gameObject.activeInHierarchy)
        {
            // The name width has just changed, so the icon is placed again; StartCoroutine needs
            // an active object, and Start covers the first activation.
            StartCoroutine(AdjustVipIconPosition());
        }
    }

    private void TranslateJob(string job)
    {
        // An unmatched code leaves labelJob with whatever text it had before, which can be a
        // previous row's value.
        switch (job)
        {
            case "100":  //战
                labelJob.text = "[ff0000]战士[-]";
                break;
            case "101":  //法
                labelJob.text = "[00ff00]法师[-]";
                break;
            case "102":  //道
                labelJob.text = "[00ffff]道士[-]";
                break;
        }
    }

    private void CheckShowRankIcon(int rank)
    {
        // Only ranks 1 to 3 get their own icon sprite; every other rank hides the icon.
        switch (rank)
        {
            case 1:
                spriteRankIcon.spriteName = "jin1";
                spriteRankIcon.gameObject.SetActive(true);
                break;
            case 2:
                spriteRankIcon.spriteName = "yin2";
                spriteRankIcon.gameObject.SetActive(true);
                break;
            case 3:
                spriteRankIcon.spriteName = "tong3";
                spriteRankIcon.gameObject.SetActive(true);
                break;
            default:
                spriteRankIcon.gameObject.SetActive(false);
                break;
        }
    }

    IEnumerator AdjustVipIconPosition()
    {
        // Polls every 1/60 s until the name label has a bitmap font, then puts the icon at the
        // label's x plus its width, keeping the label's y and z.
        while (true)
        {
            yield return new WaitForSeconds(1 / 60f);
            if (labelName.bitmapFont == null)
            {
                continue;
            }
            Vector3 pos = labelName.transform.localPosition;
            pos.x += labelName.width;
            spriteVipIcon.transform.localPosition = pos;
            break;
        }
    }
}
