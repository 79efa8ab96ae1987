/*
 * Lays out the overhead labels of a player display object. AdjustTitle builds a base position from
 * the player's title anchor, raised for mounts and flattened in depth for hidden players. It then
 * places the name and VIP sprite, then the gangsName line. Last, it runs the HP bar, medal, title
 * grid and main-marker helpers. Those helpers read the name label's position and the gangsName
 * object, so they must run after the name is placed.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

public class TitleSorter
{
    static Dictionary<string, int> pr = null;
	public static void AdjustTitle(DisplayObjectPlayer player)
	{
		Vector3 basePos = player.mPlayerTitlePos;
		// Example: an anchor y of 50 gives a base y of 61, or 90 on a mount. The name then sits at
		// 38 or 67.
		basePos.y += 11;
		basePos.z = -100;
		// Hidden players use z -0.005 instead of -100.
		if (player.HideObj) {
			basePos.z = -5f/1000f;
		}

        
        if (player.IsOnMount())
        {
            basePos.y += 29;
        }
		// Only the five player object types accepted by CheckHasName get their name and VIP sprite
		// moved.
		if (CheckHasName(player)) {
			if (player.mTextName != null){
				player.mTextName.transform.localPosition = new Vector3 (player.mTextName.transform.localPosition.x, basePos.y-23, basePos.z);
			}

			// The VIP sprite goes to the name's right edge: half the name width times its x scale,
			// added to its x. For example, width 80, scale 1 and x 0 give x 40.
			if (player.VipSprite != null) {
				player.VipSprite.transform.localPosition = new Vector3 (
					player.mTextName.width * 0.5f * player.mTextName.transform.localScale.x + player.mTextName.transform.localPosition.x,
					basePos.y - 23,
					player.VipSprite.transform.localPosition.z);
			}
		}

		// Only the gangsName entry is placed, 22 above the name; other keys are left untouched.
		foreach(string key in player.headgearText.Keys){
			GameObject go = player.headgearText[key];
			switch(key){
			case "gangsName":
				Vector3 v = player.mTextName.transform.localPosition;
				v.y += 22;
				go.transform.localPosition = v;
				break;
			}
		}

		ShowHPBar(player);
		ShowMedal(player);
		Show3Title(player);
		ShowMainPoint (player);
    }

	private static void Show3Title(DisplayObjectPlayer player){
		Vector3 v = player.mTextName.transform.localPosition;
		v.y += 48;
		// With a guild name present, the title grid stacks 48 above that line instead of 48 above
		// the name.
		if (IsGangsNameActive (player)) {
			v.y = player.GetGangsNameObj ().transform.localPosition.y + 48;
		}
		Transform tran = player.GetTitleGridTran ();
		TransformUtil.SetY (tran, v.y);

	}

	/// <summary>
	/// Entries are handled in list order. The HP label reads the HPBar entry's current y, so an HP
	/// entry listed before HPBar uses the bar's previous position.
	/// </summary>
	private static void ShowHPBar(DisplayObjectPlayer player){
		for (int i = 0; i < player.HpText.Count; i++)
		{
			if (player.HpText[i].name == "HP"&&player.HpText[i].activeSelf)
			{						
				Vector3 v = player.mTextName.transform.localPosition;
				v.x = 25.6f;
				v.y = GetHpBarTransform(player).localPosition.y+14;
				player.HpText[i].transform.localPosition = v;
			}//HP字眼
			else if (player.HpText[i].name.Equals("HPBar")&&player.HpText[i].activeSelf)
			{
				Vector3 v = player.mTextName.transform.localPosition;
				v.x = -32.44f;
				v.y += 16;
				// With a guild name present, the bar sits 14 above that line instead of 16 above
				// the name.
				if (IsGangsNameActive (player)) {
					v.y = player.GetGangsNameObj ().transform.localPosition.y + 14;
				}
				player.HpText[i].transform.localPosition = v;
			}//血条

		}
	}


	private static void ShowMedal(DisplayObjectPlayer player){
		// The medal goes 8 left of the name's right edge, 3 above it and 0.001 lower in z. The
		// Vector2 scale converts to a Vector3 with z 0.
		if (player.MedalSprite.gameObject.activeSelf) {
			if (player.mTextName != null){
				player.MedalSprite.transform.localPosition = new Vector3 (player.mTextName.width * 0.5f * player.mTextName.transform.localScale.x + player.mTextName.transform.localPosition.x-8, player.mTextName.transform.localPosition.y+3, player.mTextName.transform.localPosition.z - 0.001f);
				player.MedalSprite.transform.localScale = new Vector2 (70, 70);
			}
			
		}
	}

	private static void ShowMainPoint(DisplayObjectPlayer player){
		// Only the main player gets the marker.
		if (player.mIsMain == false)
			return;
		
		Vector3 v = player.mTextName.transform.localPosition;
		v.y += 35;
		if (IsGangsNameActive (player)) {
			v.y = player.GetGangsNameObj ().transform.localPosition.y + 35;
		}
		// A nonzero GetTitleMaxY overrides both earlier heights: a max of 120 gives y 155.
		int max = player.GetTitleMaxY ();
		if (max != 0) {
			v.y = max+35;
		}
		v.z = -150f;

		player.mMainPlayerTitle.transform.localPosition = v;

	}

	private static bool IsGangsNameActive(DisplayObjectPlayer player){
		// Counts as active whenever the key exists, whatever the object's active state.
		return player.headgearText.ContainsKey ("gangsName");
	}

	private static Transform GetHpBarTransform(DisplayObjectPlayer player){
		for (int i = 0; i < player.HpText.Count; i++) {
			if (player.HpText [i].name == "HPBar") {
				return player.HpText [i].transform;
			}
		}
		// Returns null when no entry is named HPBar.
		return null;
	}

	private static bool IsGhostMainCharacter(DisplayObjectPlayer player){
		// Throws if mMainCharacter is not an InterGhost.
		return player.mParam == ((InterGhost)Global.mInterClient.mMainCharacter).mID;
	}


    /// <summary>
    /// True only for the five listed player object types.
    /// </summary>
    private static bool CheckHasName(DisplayObjectPlayer player)
    {
        if (player.mObjectType == (int)AF.ObjectType.GHOST_TYPE_PLAYER
            || player.mObjectType == (int)AF.ObjectType.GHOST_TYPE_PRIVATE_PLAYER
            || player.mObjectType == (int)AF.ObjectType.GHOST_TYPE_CALL_PLAYER
            || player.mObjectType == (int)AF.ObjectType.GHOST_TYPE_STALL_PLAYER
            || player.mObjectType == (int)AF.ObjectType.GHOST_TYPE_HOUSE_PLAYER)
            return true;
        else
            return false;
    }
}
