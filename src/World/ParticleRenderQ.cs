using System.Collections.Generic;
using UnityEngine;

// 把子物体里粒子特效（SortingLayerController）的渲染队列排到界面面板之上
public class ParticleRenderQ : MonoBehaviour
{
	private List<SortingLayerController> mParticles;

	public List<SortingLayerController> AllParticle
	{
		get
		{
			if (mParticles == null)
				mParticles = new List<SortingLayerController>(GetComponentsInChildren<SortingLayerController>(true));
			return mParticles;
		}
	}

	// increase: 各粒子依次占用 renderQ, renderQ+1 ...；否则都用 renderQ
	public void SetRenderQ(int renderQ, bool increase = true)
	{
		List<SortingLayerController> particles = AllParticle;
		for (int i = 0; i < particles.Count; i++)
		{
			particles[i].mRenderQueue = increase ? renderQ + i : renderQ;
			particles[i].SetRenderQueue(particles[i].mRenderQueue);
		}
	}
}
