using UnityEngine;

// 坐骑/翅膀面板（MountAndWing）各区域的控件组

// 当前属性
public class AttributeLabels : MonoBehaviour
{
	public UILabel life;
	public UILabel min_attack;
	public UILabel max_attack;
	public UILabel min_mdefend;
	public UILabel max_mdefend;
	public UILabel min_adefend;
	public UILabel max_adefend;
}

// 升级后增加的属性（同样的一组标签）
public class AttributeUpLabels : AttributeLabels
{
}

// 提升 / 一键提升 / 升阶 按钮
public class Buttons : MonoBehaviour
{
	public GameObject Up;
	public GameObject OnkeyUp;
	public GameObject LevelUp;
}

// 攻击属性的名称（按职业：物攻/魔攻/道攻）
public class FightDesp : MonoBehaviour
{
	public UILabel min;
	public UILabel max;
}

// 坐骑、翅膀各自的内观背景
public class InnerBg : MonoBehaviour
{
	public UITexture mountLeft;
	public UITexture mountRight;
	public UITexture wingLeft;
	public UITexture wingRight;
}

// 元宝提升的提示：所需元宝、缺少的道具
public class Ybts : MonoBehaviour
{
	public UILabel ybNum;
	public UILabel itemName;
}

// 暴击倍数的弹出显示（MountAndWing、GuildPary 播放缩放动画）
public class Crit : MonoBehaviour
{
	public UILabel mCritNum;
	public GameObject mCritPanel;
}
