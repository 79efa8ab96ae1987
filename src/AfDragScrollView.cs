/*
 * Forwards NGUI press and drag events on this object to the assigned scroll view.
 */
using UnityEngine;

public class AfDragScrollView : MonoBehaviour
{
	public AfScrollView scrollView;

	private void OnPress(bool press)
	{
		this.scrollView.Press(press);
	}

	private void OnDrag()
	{
		this.scrollView.Drag();
	}
}
