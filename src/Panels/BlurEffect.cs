using UnityEngine;

// 镜头的模糊特效（Unity 标准资源 Image Effects 的 BlurEffect）：iterations 是模糊的次数，0 为不模糊，
// CameraEffect 进出地图时逐帧增减它。这里没有画面渲染，组件只保存次数
public class BlurEffect : MonoBehaviour
{
	public int iterations = 3;
}
