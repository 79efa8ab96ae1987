/*
 * Animates an experience bar from the main character's experience divided by the experience needed
 * for the next level, and keeps evenly spaced separators laid over it. Enabling builds the
 * separators once and schedules a debounced refresh. Each refresh resizes the background to the
 * bar length, repositions the separators, then runs the fill animation. The bar length in pixels
 * is always read from the x position of bottomRight. The fields lastValue, srcValue, desValue,
 * speed and flag carry the animation state from one refresh to the next.
 */
using UnityEngine;
using System.Collections;
using InterMsg;
using System.Collections.Generic;

public class ExpControl : MonoBehaviour {

    public UISprite yellow;//经验条黄色部分
    public GameObject jiange;//间隔
    public GameObject jiangeParant;
    public GameObject bottomRight;
    public UILabel tip;
    /*
     *  上次经验值；old value of exp
     */
    float lastValue;
    /*
     *  经验最小；min value of exp
     */
    float srcValue;
    /*
     *  经验最大；max value of exp
     */
    float desValue;
    /*
     *  经验速率；speed of exp
     */
    float speed;
    /*
     *  用于特殊判断
     */
    bool flag;
    /// <summary>
    /// Separator instances created by Init; a non-empty list is what stops Init from creating them
    /// again.
    /// </summary>
    List<GameObject> listObj = new List<GameObject>();


    void OnEnable()
    {
        Init();
        ExpSizeChange();
    }

    public void ExpSizeChange()
    {
        // Cancelling first means repeated calls within 0.1 s collapse into a single Change.
        CancelInvoke("Change");
        Invoke("Change", 0.1f);
    }

    void Change()
    {
        SetBGWidth();
        SetJianGePos();
        UpdateExperience();
    }

    void UpdateExperience()
    {
        float e = 0;
        if (Global.mInterClient.mMainCharacter.mExperienceNext != 0)
        {
            e = (float)Global.mInterClient.mMainCharacter.mExperience / (float)Global.mInterClient.mMainCharacter.mExperienceNext;
        }
       
        changeYellow(e);
        // speed is the fraction covered per second, so the animation lasts about one second in
        // either case. Rising from 0.2 to 0.6 gives speed 0.4. Falling from 0.8 to 0.3 is taken as
        // a level-up: the bar runs 0.2 up to full and then 0.3 from empty, so speed is 1 - 0.8 +
        // 0.3 = 0.5.
        if (e != lastValue)
        {
            desValue = e;
            srcValue = lastValue;
            if (e > lastValue)
            {
                speed = desValue - srcValue;
            }
            else
            {
                speed = 1 - srcValue;
                speed += e;
            }
            // flag false means the wrapped run has not yet passed the top of the bar.
            if (desValue < srcValue)
                flag = false;
        }
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ShowExpAnimation());
        }
        else
        {
            // Coroutines cannot start on an inactive object, so the bar and percentage are set
            // directly instead.
            float offset= bottomRight.transform.localPosition.x;
            yellow.width = (int)(desValue*offset);
            tip.text = ((int)(e * 100)).ToString() + "%";
        }
    }

    IEnumerator ShowExpAnimation()
    {
        while (desValue != lastValue)
        {
            if (desValue > srcValue)//正常经验变化，满际条
            {
                float offset = bottomRight.transform.localPosition.x;
                float delat = speed * Time.deltaTime;
                lastValue += delat;
                if (lastValue > desValue)
                {
                    lastValue = desValue;
                }
                yellow.width = (int)(lastValue * offset);
                tip.text = ((int)(lastValue * 100)).ToString() + "%";
            }
            else//特殊情况
            {
                float offset = bottomRight.transform.localPosition.x;
                float delat = speed * Time.deltaTime;
                lastValue += delat;
                // Passing full wraps to empty and sets flag, and only after that may the value be
                // clamped at the target. Before the wrap the value is already above the target, so
                // clamping then would stop it early.
                if (lastValue > 1)
                {
                    lastValue = 0;
                    flag = true;
                }
                if (flag && lastValue > desValue)
                {
                    lastValue = desValue;
                }
                yellow.width = (int)(lastValue * offset);
                tip.text = ((int)(lastValue * 100)).ToString() + "%";
            }
            // Steps about sixty times a second; the step size still follows Time.deltaTime.
            yield return new WaitForSeconds(0.016666668f);
        }
    }
    void Init()
    {
        if (listObj.Count > 0)
        {
            return;
        }

        // Nine separators at tenths of the bar: with a length of 500 they sit 50, 100 ... 450 past
        // the x of the yellow sprite's parent.
        float len = bottomRight.transform.localPosition.x / 10.0f;

        for (int i = 0; i < 9; i++)
        {

            GameObject obj = GameObject.Instantiate(jiange) as GameObject;
            obj.transform.parent = jiangeParant.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(yellow.transform.parent.localPosition.x + (i + 1) * len, 0, 0);
            obj.SetActive(true);

            listObj.Add(obj);
        }
    }
    void SetBGWidth()
    {
        UISprite bg = jiangeParant.GetComponent<UISprite>();
        if (bg != null)
        {
            bg.width = (int)bottomRight.transform.localPosition.x;
        }
        
    }

    void SetJianGePos()
    {
        float len = bottomRight.transform.localPosition.x / 10.0f;
        for (int i = 0; i < listObj.Count; i++)
        {
            // Only existing, active separators are moved, using the same spacing as Init.
            if (listObj[i] != null && listObj[i].activeSelf == true)
            {
                listObj[i].transform.localPosition = new Vector3(yellow.transform.parent.localPosition.x + (i + 1) * len, 0, 0);
            }
        }
    }

    void changeYellow(float per)
    {
        yellow.width = (int)(bottomRight.transform.localPosition.x * per);
    }
}
