/*
 * Swings this object back and forth along local x. On BG_Click it shows TipsKuang at double size,
 * shrinks it to normal over 0.25 s, and hides it once ScaleOver runs.
 */
using UnityEngine;

public class TweenArrow : MonoBehaviour
{
    public int x;
    public GameObject TipsKuang;

    // Use this for initialization
    void Start()
    {
        TipsKuang.gameObject.SetActive(false);
        iTween.MoveTo(gameObject, iTween.Hash("x", x, "islocal", true, "easeType", iTween.EaseType.linear, "loopType", "pingPong", "time", 0.3f));
    }

    public void BG_Click()
    {
        TipsKuang.gameObject.SetActive(true);
        // The scale is reset to 2 on each click so every pop starts from the same size.
        TipsKuang.transform.localScale = new Vector3(2, 2, 1);
        iTween.ScaleTo(TipsKuang.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "islocal", true, "time", 0.25f, "EaseType", iTween.EaseType.linear, "oncomplete", "ScaleOver", "oncompletetarget", gameObject));
    }

    public void ScaleOver()
    {
        iTween.Stop(TipsKuang.gameObject);
        TipsKuang.gameObject.SetActive(false);
    }

}
