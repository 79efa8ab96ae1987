using UnityEngine;
using AFEngine;
using InterMsg;
using InterSource;

public class MountData
{
    public int mMountTypeId = 0;   //坐骑类型，客户端使用
    public int mMountID = 0;    //坐骑唯一id
    public int mMountLife;      //生命值,
    public int mMountDefense;   //防御,
    public int mMountDefenseMax;   //防御,
    public int mMountMagicDefense;  //魔防,
    public int mMountMagicDefenseMax;  //魔防,
    public int mMountAttack;      //攻击力,
    public int mMountAttackMax;      //攻击力,
    public int mMountSpeed;     //攻速
    public int mMountPower;    //战斗力
    public int mMountStar;          //星级
    public int mMountPhase;     //进阶
    public float mMountExp; //经验
    public float mMountExpMax; //经验上限
    public string Name;            //名字
}
