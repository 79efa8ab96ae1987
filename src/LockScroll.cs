/*
 * Each frame, forces the sibling UIScrollBar's bar size to mScrollSize while mLockingSize is set,
 * and raises its Karl_IsChange flag.
 */
using UnityEngine;

public class LockScroll : MonoBehaviour {
	private UIScrollBar Scroll;
	public float mScrollSize = 0.2f;
	public bool mLockingSize = true;	// 锁定滚动条长度
	void Start () {
		Scroll = GetComponent<UIScrollBar>();
	}
	
	void Update () {
		if(mLockingSize)
			Scroll.barSize = mScrollSize;
		Scroll.Karl_IsChange = true;
	}
}
