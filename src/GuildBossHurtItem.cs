/*
 * Shows one damage row by copying its two strings into the labels.
 */
using UnityEngine;

public class GuildBossHurtItem : MonoBehaviour
{
    public UILabel NameAndRank;
    public UILabel Hurt;

    public void UpdateInfo(string nameAndRank,string hurt)
    {
        NameAndRank.text = nameAndRank;
        Hurt.text = hurt;
    }
}
