using UnityEngine;

// 坐骑面板（MountAndWing）的经验条：exp 显示 "当前/升级所需"，progress 为经验比例
public class Exp : MonoBehaviour
{
	public UILabel exp;
	public UISlider progress;
}
