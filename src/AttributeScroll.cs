/*
 * Each frame pins the UIScrollBar's barSize to 0.2 while LockingSize is set, and sets
 * Karl_IsChange.
 */
using UnityEngine;

public class AttributeScroll : MonoBehaviour 
{
	UIScrollBar Scroll;
	public bool LockingSize = true;
	void Start () 
	{
		Scroll = this.gameObject.GetComponent<UIScrollBar>();
	}
	void Update () 
	{
		if(LockingSize == true)
		{
			Scroll.barSize = 0.2f;
		}
		Scroll.Karl_IsChange = true;
	}
}
