/*
 * Turns a level from 0 to 100 into up to three number sprites, read left to right as list entries
 * 0, 1 and 2. Entry 2 carries the ones place, entry 1 either the tens digit of a round level or a
 * "10" mark, and entry 0 the leading tens digit. The last block hides the unused entries, and
 * every entry is then resized.
 */
using System.Collections.Generic;

public class FaBaoUtil
{
	//设置等级
	public static void SetLevel(List<UISprite> levelSpriteList, int level)
	{
		//等级
		if (level != 100)
		{
			// A zero ones digit uses the "10" sprite, so level 30 ends in "10" and level 10 shows
			// only "10".
			switch (level % 10)
			{
				case 0:
				{
					levelSpriteList[2].spriteName = "10";
					break;
				}
				case 1:
				{
					levelSpriteList[2].spriteName = "1";
					break;
				}
				case 2:
				{
					levelSpriteList[2].spriteName = "2";
					break;
				}
				case 3:
				{
					levelSpriteList[2].spriteName = "3";
					break;
				}
				case 4:
				{
					levelSpriteList[2].spriteName = "4";
					break;
				}
				case 5:
				{
					levelSpriteList[2].spriteName = "5";
					break;
				}
				case 6:
				{
					levelSpriteList[2].spriteName = "6";
					break;
				}
				case 7:
				{
					levelSpriteList[2].spriteName = "7";
					break;
				}
				case 8:
				{
					levelSpriteList[2].spriteName = "8";
					break;
				}
				case 9:
				{
					levelSpriteList[2].spriteName = "9";
					break;
				}
			}
		}
		else
		{
			levelSpriteList[2].spriteName = "bai";
		}
		
		// Round levels put the tens digit in entry 1, so 30 gives "3","10" and 100 gives
		// "1","bai". Level 10 has no case here, but entry 1 is hidden below anyway.
		if (level % 10 == 0)
		{
			switch (level / 10)
			{
				case 2:
				{
					levelSpriteList[1].spriteName = "2";
					break;
				}
				case 3:
				{
					levelSpriteList[1].spriteName = "3";
					break;
				}
				case 4:
				{
					levelSpriteList[1].spriteName = "4";
					break;
				}
				case 5:
				{
					levelSpriteList[1].spriteName = "5";
					break;
				}
				case 6:
				{
					levelSpriteList[1].spriteName = "6";
					break;
				}
				case 7:
				{
					levelSpriteList[1].spriteName = "7";
					break;
				}
				case 8:
				{
					levelSpriteList[1].spriteName = "8";
					break;
				}
				case 9:
				{
					levelSpriteList[1].spriteName = "9";
					break;
				}
				case 10:
				{
					levelSpriteList[1].spriteName = "1";
					break;
				}
			}
		}
		else if (level > 10)
		{
			levelSpriteList[1].spriteName = "10";
		}
		
		// Above 20 and not round, entry 0 takes the tens digit, so 35 shows "3","10","5".
		if (level % 10 != 0 && level > 20)
		{
			switch (level / 10)
			{
				case 2:
				{
					levelSpriteList[0].spriteName = "2";
					break;
				}
				case 3:
				{
					levelSpriteList[0].spriteName = "3";
					break;
				}
				case 4:
				{
					levelSpriteList[0].spriteName = "4";
					break;
				}
				case 5:
				{
					levelSpriteList[0].spriteName = "5";
					break;
				}
				case 6:
				{
					levelSpriteList[0].spriteName = "6";
					break;
				}
				case 7:
				{
					levelSpriteList[0].spriteName = "7";
					break;
				}
				case 8:
				{
					levelSpriteList[0].spriteName = "8";
					break;
				}
				case 9:
				{
					levelSpriteList[0].spriteName = "9";
					break;
				}
			}
		}
		
		//隐藏和显示
		
		if (level < 11)
		{
			levelSpriteList[0].gameObject.SetActive(false);
			levelSpriteList[1].gameObject.SetActive(false);
			levelSpriteList[2].gameObject.SetActive(true);
		}
		else if (level < 21 || level % 10 ==0)
		{
			levelSpriteList[0].gameObject.SetActive(false);
			levelSpriteList[1].gameObject.SetActive(true);
			levelSpriteList[2].gameObject.SetActive(true);
		}
		else
		{
			levelSpriteList[0].gameObject.SetActive(true);
			levelSpriteList[1].gameObject.SetActive(true);
			levelSpriteList[2].gameObject.SetActive(true);
		}
		
		// Resizes each sprite to its new image, since digits and marks differ in size.
		levelSpriteList[0].MakePixelPerfect();
		levelSpriteList[1].MakePixelPerfect();
		levelSpriteList[2].MakePixelPerfect();
	}
}
