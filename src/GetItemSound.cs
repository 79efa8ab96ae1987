/*
 * Plays a 2D sound on the attached AudioSource; PlaySound(1) selects the assigned get-effect clip,
 * and other IDs replay whatever clip is set.
 */
using UnityEngine;

public class GetItemSound : MonoBehaviour
{
	public AudioClip _Effect_get;

	private AudioSource mAudioSource;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(int ID)
	{
		int num = ID;
		if (num == 1)
		{
			this.mAudioSource.clip = this._Effect_get;
		}
		if (this.mAudioSource.enabled)
		{
			base.GetComponent<AudioSource>().Play();
		}
	}
}
