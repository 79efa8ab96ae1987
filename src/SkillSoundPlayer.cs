/*
 * Plays the sound for a skill on a DisplayObjectPlayer's audio channels, mapping skill IDs to
 * sound IDs through switch statements. Both methods first set the affected AudioSource volumes to
 * full, so a skill sound plays at maximum volume whatever the volume was before.
 */
using UnityEngine;

public class SkillSoundPlayer
{
    /// <summary>
    /// Routes each listed skill to one of three channels: 100 to the attack channel, 102 to the
    /// hero channel, and 103, 104, 106 and 107 to the skill channel, where 103 and 107 share sound
    /// 1132; any other ID plays nothing.
    /// </summary>
    public void PlayeZhanShiSound(DisplayObjectPlayer player, int skillID)
    {
        player._AttackSound.GetComponent<AudioSource>().volume = 1.0f;
        player._mHeroSound.GetComponent<AudioSource>().volume = 1.0f;
        player._SkillSound.GetComponent<AudioSource>().volume = 1.0f;
        switch (skillID)
        {
            case 100://攻杀
                player._AttackSound.PlaySound(1201);
                break;

            case 102://正
                if (player._mHeroSound != null)
                {
                    // The sound depends on mGender: 200 and 201 pick different sounds, and any
                    // other value plays none.
                    if(player.mGender == 200)
                        player._mHeroSound.PlaySound(1111);
                    if (player.mGender == 201)
                        player._mHeroSound.PlaySound(1112);
                }
                break;
                
            case 104://流水击
                player._SkillSound.PlaySound(56);
                break;
                
            case 103://烈火
                player._SkillSound.PlaySound(1132);
                break;
                
            case 106://逐日
                player._SkillSound.PlaySound(2003);
                player.mPlayer.Action = 10;
                break;
                
            case 107://雷霆
                player._SkillSound.PlaySound(1132);
                break;
                
            default:
                break;
        }
    }
    
    /// <summary>
    /// Uses only the skill channel. Several skill IDs share one sound, so 401, 408 and 504 all play
    /// 10108, and any unlisted ID falls through to sound 2000; every call therefore plays
    /// something.
    /// </summary>
    public void PlaySkillSound(DisplayObjectPlayer player, int skillID)
    {
        SkillSound mSkillSound = player._SkillSound;
        mSkillSound.GetComponent<AudioSource>().volume = 1.0f;
        switch (skillID)
        {
            case 901:
                mSkillSound.PlaySound(2003);
                break;

            case 405:
                mSkillSound.PlaySound(10105);
                break;

            case 406:
                mSkillSound.PlaySound(10106);
                break;

            case 401:
            case 408:
            case 504:
                mSkillSound.PlaySound(10108);
                break;

            case 410:
                mSkillSound.PlaySound(10110);
                break;

            case 411:
            case 900:
            case 902:
                mSkillSound.PlaySound(10111);
                break;

            case 412:
                mSkillSound.PlaySound(10112);
                break;

            case 414:
                mSkillSound.PlaySound(10114);
                break;

            case 506:
            case 507:
                mSkillSound.PlaySound(10206);
                break;

            case 509:
                mSkillSound.PlaySound(10208);
                break;

            case 508:
                mSkillSound.PlaySound(10209);
                break;

            case 501:
            case 512:
                mSkillSound.PlaySound(10212);
                break;

            case 503:
            case 514:
                mSkillSound.PlaySound(10214);
                break;

            case 409:
                mSkillSound.PlaySound(10218);
                break;

            default:
                mSkillSound.PlaySound(2000);
                break;
        }
    }
}
