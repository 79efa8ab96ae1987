/*
 * Per-window settings; hasShiled starts true and scale starts at 1.
 */
using UnityEngine;

public class FullShieldOption
{
	public string jsonFileName;

	public bool hasShiled = true;

	public bool showMainList;

	public float scale = 1f;
}
