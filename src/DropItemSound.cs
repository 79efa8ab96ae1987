/*
 * Plays a 2D drop sound, loaded from Resources on each PlaySound(1) call; requests are ignored
 * while the source is disabled or already playing.
 */
using UnityEngine;

public class DropItemSound : MonoBehaviour
{
	private AudioSource mAudioSource;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(int ID)
	{
		if (!this.mAudioSource.enabled || this.mAudioSource.isPlaying)
		{
			return;
		}
		int num = ID;
		if (num != 1)
		{
			// Any other ID just clears the clip.
			this.mAudioSource.clip = null;
			return;
		}
		this.mAudioSource.clip = (Resources.Load("Audio/tulongaudio/dropitem", typeof(AudioClip)) as AudioClip);
		this.mAudioSource.Play();
	}
}
