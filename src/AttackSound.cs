/*
 * Plays a 2D sound on the attached AudioSource; PlaySound(1201) selects the assigned clip first,
 * while other IDs replay the current clip.
 */
using UnityEngine;

public class AttackSound : MonoBehaviour
{
	public AudioClip _1201;

	private AudioSource mAudioSource;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(int ID)
	{
		int num = ID;
		if (num == 1201)
		{
			this.mAudioSource.clip = this._1201;
		}
		if (this.mAudioSource.enabled)
		{
			this.mAudioSource.Play();
		}
	}
}
