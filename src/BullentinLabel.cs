/*
 * Holds a bulletin text label and its collider for inspector assignment.
 */
using UnityEngine;

public class BullentinLabel : MonoBehaviour
{
	public UILabel mContent;
	public BoxCollider mCollider;
}
