/*
 * Sets the scroll bar's size, change flag and foreground scale when the component starts.
 */
using UnityEngine;

public class SevenDayScroll : MonoBehaviour {
    public UIScrollBar Scroll;
	void Start () {
        Scroll.barSize = 0.1414f;
        Scroll.Velvovan_IsChange = true;
        Scroll.foregroundWidget.transform.localScale = Vector3.one;
	}
}
