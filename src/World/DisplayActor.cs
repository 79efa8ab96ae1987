using System.Collections.Generic;
using InterSource;

namespace XEngineActor
{
	// 角色的动画状态：朝向、动作、当前帧计时，以及各外观部件（衣服/武器/翅膀/坐骑）已加载的动画
	public class DisplayActor
	{
		public const int ACTION_TICKS = 24;	// 一个动作（走一步、攻击）的帧数（每帧 mNewUpdateGap 毫秒）
		public const int IDLE_FRAME_TICKS = 6;	// 待机动画每张图停留的帧数

		public NetLoaderAnimation mLoader = DisplayMap.mAnimLoader;
		public int[] mDress = new int[4];	// 0 衣服(h) 1 武器(w) 2 翅膀(wing) 3 坐骑(m)
		public Dictionary<int, DisplayAnim>[] mDressCache = { new Dictionary<int, DisplayAnim>(), new Dictionary<int, DisplayAnim>(), new Dictionary<int, DisplayAnim>(), new Dictionary<int, DisplayAnim>() };
		public int mCurrentDir;
		public int mTick;	// 当前动作开始后经过的帧数
		public int mDuration = ACTION_TICKS;	// 当前动作持续的帧数
		private int mAction = global::Action.noAction;

		public int Direction
		{
			get { return mCurrentDir; }
			set { mCurrentDir = (value % 8 + 8) % 8; }
		}

		// 设置动作时从第一帧重新播放
		public int Action
		{
			get { return mAction; }
			set { mAction = value; mTick = 0; }
		}

		public bool IsLooping
		{
			get { return mAction == global::Action.noAction || mAction == global::Action.mount_idle; }
		}

		// 动画文件的第几张图：待机循环播放，其它动作在 mDuration 内播完并停在最后一张
		public int Frame(DisplayAnim anim)
		{
			int count = anim.mFrameCount;
			if (count <= 0)
				return 0;
			if (IsLooping)
				return mTick / IDLE_FRAME_TICKS % count;
			return System.Math.Min(count - 1, mTick * count / System.Math.Max(1, mDuration));
		}

		// 部件 part 的动作文件 file（url 如 "h/3/0"，islocal 为包内资源），加载过的从缓存取
		public DisplayAnim GetAnim(int part, int file, string url, bool islocal)
		{
			DisplayAnim anim;
			if (!mDressCache[part].TryGetValue(file, out anim) || anim == null || anim.mUrl != url)
			{
				if (mLoader == null)
					return null;
				anim = mLoader.LoadAnim(url, islocal);
				mDressCache[part][file] = anim;
			}
			return anim;
		}
	}
}
