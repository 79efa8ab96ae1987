/*
 * Splits items across group pages of five and keeps one numbered icon per page in sync with the
 * page that is centred. AddChild calls GroupChildrenOutBound, which calls NewPage when there is no
 * current grid or it is full, and then parents the item into the current grid. Each NewPage also
 * adds an icon labelled with the new page count. Clicking an icon centres the page whose position
 * matches the label. Centring raises beforeCenter, which Start hooks to ChangePageIcon so the icon
 * highlight follows the centred page.
 */
using UnityEngine;

public class Page : MonoBehaviour, PageClick
{
    public GameObject pageParents;
    public GameObject groupPref;
    public GameObject iconPref;
    public UIGrid scrollIconGrid;
    /// <summary>
    /// The number of items a page grid holds before the next AddChild starts a new page.
    /// </summary>
    public const int GROUP_COUNT = 5;

    private UIGrid _currentPageGrid;
    /// <summary>
    /// The number of pages created since the last Clear. It is also the 1-based label written on
    /// the newest icon.
    /// </summary>
    private int _pageCount;

    void Start()
    {
        registBeforeCenter();
    }

    public void SetPageLen(int len)
    {
    }

    public void OnPageClick(UILabel label)
    {
        int centeredPage;
        // AddIcon writes labels as 1-based numbers, so "2" selects the second child of
        // pageParents. Text that is not a number does nothing.
        if (int.TryParse(label.text, out centeredPage))
        {
            GameObject centerPage = this.GetPageByIndex(centeredPage);

            UICenterOnChild pagesCenter = pageParents.GetComponent<UICenterOnChild>();

            if (centerPage != null)
            {
                pagesCenter.CenterOn(centerPage.transform);
            }
        }
    }

    public void AddChild(GameObject go)
    {
        // This must run before parenting so that _currentPageGrid exists and has room for the
        // item.
        GroupChildrenOutBound();
        go.transform.parent = _currentPageGrid.transform;
        go.transform.localScale = Vector3.one;
        _currentPageGrid.GetComponent<UIGrid>().Reposition();
    }

    public void ChangePageIcon()
    {
        UICenterOnChild pageCenter = pageParents.GetComponent<UICenterOnChild>();

        GameObject centered = pageCenter.centeredObject;

        // This returns -1 when the centred object is not a direct child of pageParents.
        int pageIndex = GetIndexOfPage(centered);

        this.ShowScrollIcon(pageIndex, _pageCount);
    }

    // Get the index of current page.
    private int GetIndexOfPage(GameObject centered)
    {
        int index = 0;
        foreach (Transform t in pageParents.transform)
        {
            if (t.gameObject == centered)
            {
                return index;
            }
            index++;
        }
        return -1;
    }

    public void registBeforeCenter()
    {
        UICenterOnChild pageCenter = pageParents.GetComponent<UICenterOnChild>();
        pageCenter.beforeCenter += ChangePageIcon;
    }

    private GameObject GetPageByIndex(int clickpage)
    {
        // The count starts at 1 to match the icon labels. A number out of range, such as 0,
        // returns null, and then nothing is centred.
        int page = 1;
        foreach (Transform t in pageParents.transform)
        {
            if (page == clickpage)
            {
                return t.gameObject;
            }
            page++;
        }
        return null;
    }

    // Highlight the scroll icon of the current page.
    private void ShowScrollIcon(int page, int _pageCount)
    {
        int index = 0;
        // An unknown page falls back to the first icon.
        if (page == -1)
        {
            page = 0;
        }
        foreach (Transform t in scrollIconGrid.transform)
        {
            // An icon is highlighted only while the current page grid has at least one child.
            // Otherwise every icon shows the other sprite.
            if (index == page && this._currentPageGrid.transform.childCount > 0)
            {
                t.GetComponent<UISprite>().spriteName = "quan_l";
            }
            else
            {
                t.GetComponent<UISprite>().spriteName = "quan_a";
            }
            index++;
        }
    }

    // Add a new page when the current one is full.
    public void GroupChildrenOutBound()
    {
        // With five items per page, items one to five fill page 1 and the sixth creates page 2.
        if (_currentPageGrid == null || _currentPageGrid.transform.childCount >= GROUP_COUNT)
        {
            this.NewPage();
        }
    }

    public void Clear()
    {
        // Only the count, the icons and the current-grid reference are reset. The page objects
        // under pageParents stay where they are.
        _pageCount = 0;
        this.ClearIcon();
        _currentPageGrid = null;
    }

    private void ClearIcon()
    {
        NGUITools.DestroyChildren(scrollIconGrid.transform);
        // Unity defers destruction to the end of the frame. Detaching removes the icons from the
        // grid at once, so icons added in the same frame are counted from zero.
        scrollIconGrid.transform.DetachChildren();
    }

    public void NewPage()
    {
        GameObject group = Instantiate(this.groupPref, Vector3.one, Quaternion.identity) as GameObject;
        // The UIGrid sits on the object that GroupPage.grid names, not on the root of the group.
        _currentPageGrid = group.GetComponent<GroupPage>().GetGrid().GetComponent<UIGrid>();
        group.transform.parent = this.pageParents.transform;
        group.transform.localScale = Vector3.one;
        this.pageParents.GetComponent<UIGrid>().Reposition();
        // The count goes up before AddIcon, so the first icon reads "1".
        _pageCount++;
        this.AddIcon();
    }

    private void AddIcon()
    {
        GameObject icon = Instantiate(this.iconPref, Vector3.one, Quaternion.identity) as GameObject;
        icon.transform.parent = this.scrollIconGrid.transform;
        icon.transform.localScale = Vector3.one;
        PageIcon pageIcon = icon.GetComponent<PageIcon>();
        pageIcon.SetPageClick(this);
        pageIcon.index.text = _pageCount + string.Empty;
        this.scrollIconGrid.GetComponent<UIGrid>().Reposition();
    }
}
