using UnityEngine;

public class FriendsScroll : MonoBehaviour
{
    private UIScrollBar Scroll; // Scrollbar
    void Start()
    {
        Scroll = GetComponent<UIScrollBar>();
        Scroll.barSize = 0.14286f; // The bar length of each page.
        Scroll.Velvovan_IsChange = true;
        Scroll.foregroundWidget.transform.localScale = Vector3.one;
    }

    public void ReSetBarValue() // Recover to original position.
    {
        if (Scroll != null)
        {
            Scroll.value = 0;
        }
    }
}
