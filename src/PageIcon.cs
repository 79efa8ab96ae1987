/*
 * Sends a click to the handler set by SetPageClick, passing its page label.
 */
using UnityEngine;

public class PageIcon : MonoBehaviour
{
    public UILabel index;
    private PageClick _pClick;

    public void PageClick()
    {
        _pClick.OnPageClick(index);
    }

    public void SetPageClick(PageClick click)
    {
        this._pClick = click;
    }
}
