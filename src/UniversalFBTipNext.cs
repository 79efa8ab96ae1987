/*
 * Drives a panel effect. Awake loads frame textures into three UniversalFBTipAnimTexture sequences
 * before any of them starts. Start begins Anim2 and shows the particle object at render queue
 * 3003. Update keeps every particle of mRD at that queue.
 */
using UnityEngine;

public class UniversalFBTipNext : MonoBehaviour
{
	public GameObject Partycle;
	public int AnimCount = 1;
	public UniversalFBTipAnimTexture Anim1, Anim2, Anim3;
	private int depth = 3003;
    public ParticleRenderQ mRD;
	void Awake()
    {
		// Anim1 gets one frame, Anim2 five and Anim3 four, all loaded before Start calls
		// Anim2.StartAnim.
		Anim1.AllTexture.Add(Global.TextAssetToTexture("tongguan/guang/0"));
		Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/0"));
		Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/1"));
		Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/2"));
		Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/3"));
		Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/4"));
		Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/0"));
		Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/1"));
		Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/2"));
		Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/3"));
	}

	// Use this for initialization
	void Start()
	{
		Partycle.SetActive(false);
		ShowPanel();
	}

	// Update is called once per frame
	private void Update()
    {
        // Sets depth again on any particle whose queue differs and marks it with mUpdate.
        foreach (SortingLayerController particle in mRD.AllParticle)
        {
            if (particle.mRenderQueue != depth)
            {
                particle.mRenderQueue = depth;
                particle.mUpdate = true;
            }
        }
    }

	private void OnDestroy()
	{
		// Unloads unreferenced assets and forces a garbage collection when the panel is destroyed.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

    private void ShowPanel()
    {
        Anim2.StartAnim();
        Partycle.SetActive(true);
        mRD.SetRenderQ(depth, false);
    }
}
