// DisplayMap 的技能释放方式与登录连接状态
public partial class DisplayMap
{
	// mSkillState：自动战斗中下一次放的技能（mOneSkill）打谁，由 HookController 按此放出
	public const int SKILL_TYPE_OBJ = 1;	// 打目标
	public const int SKILL_TYPE_PIO = 2;	// 放在自己脚下
	public const int SKILL_TYPE_DIS = SKILL_TYPE_OBJ;	// 远距离打目标，同样按目标放

	// mConnectState 的取值（mCharacter：创建角色时 4，进入游戏时 5）
	public enum ConnectState
	{
		CREATING = 4,
	}
}
