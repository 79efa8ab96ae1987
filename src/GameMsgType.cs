/// <summary>
/// Message type codes grouped by hundreds in hex: 0 enters the game, 0x100 holds actions, 0x200
/// holds eight facing directions, 0x300 holds equipment changes and 0x400 holds effects, with the
/// low byte picking the entry within its group.
/// </summary>
public class GameMsgType
{
	public const int ENTERGAME = 0;

	public const int ATTACK = 256;

	public const int DIE = 257;

	public const int IDLE = 258;

	public const int MAGIC = 259;

	public const int RUN = 260;

	public const int WALK = 261;

	public const int PLAYER_UP = 512;

	public const int PLAYER_TOP_RIGHT = 513;

	public const int PLAYER_RIGHT = 514;

	public const int PLAYER_RIGHT_DOWN = 515;

	public const int PLAYER_DOWN = 516;

	public const int PLAYER_LIFT_DOWN = 517;

	public const int PLAYER_LIFT = 518;

	public const int PLAYER_TOP_LIFT = 519;

	public const int CHANGE_CLOTHING = 768;

	public const int CHANGE_WEAPON = 769;

	public const int PLAY_EFFECT = 1024;
}
