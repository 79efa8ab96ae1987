/*
 * Sends Select to the direct child whose object is go and UnSelect to every other child; if go is
 * not a direct child, every child receives UnSelect.
 */
using UnityEngine;

public class SelectChild : UnityEngine.MonoBehaviour
{
	public void Select(GameObject go)
	{
		foreach (Transform transform in base.transform)
		{
			if (transform.gameObject == go)
			{
				transform.gameObject.SendMessage("Select");
			}
			else
			{
				transform.gameObject.SendMessage("UnSelect");
            }
		}
	}
}
