/*
 * Configures the attached UIScrollBar on Start with a fixed bar size and unit foreground scale,
 * and lets Ranking return it to 0.
 */
using UnityEngine;

public class RankingScroll : MonoBehaviour
{
    private UIScrollBar Scroll;
	// Use this for initialization
	void Start () 
    {
        Scroll = GetComponent<UIScrollBar>();
        Scroll.barSize = 0.13133f;
        Scroll.Karl_IsChange = true;
        Scroll.foregroundWidget.transform.localScale = Vector3.one;
	}

    public void ReSetBarValue()
    {
        this.Scroll.value = 0;
    }
}
