/*
 * Shows one "name_amount" result; for example, "a_3" shows "a" and "x 3". The entry hides itself
 * unless the amount parses to a positive number, and input without '_' changes nothing.
 */
using UnityEngine;
using InterMsg;
using InterSource;
using AFEngine;
using LitJson;

public class ResultObj : MonoBehaviour
{
    public UILabel mCount;
    public UILabel mNum;

    public void SetParam(string msg)
    {
        if (msg.Contains("_"))
        {
            mCount.text = msg.Split('_')[0];
            mNum.text = "x "+msg.Split('_')[1];
            int Num = 0;
            int.TryParse(msg.Split('_')[1], out Num);
            if (Num <= 0)
                gameObject.SetActive(false);
            else
                gameObject.SetActive(true);
        }
    }
}
