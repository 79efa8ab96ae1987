/*
 * Plays a 2D sound loaded from Resources for PlaySound(1), restarting it from the beginning if it
 * is already playing; any other ID clears the clip.
 */
using UnityEngine;

public class MonsterSound : MonoBehaviour
{
	private AudioSource mAudioSource;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(int ID)
	{
		int num = ID;
		if (num != 1)
		{
			this.mAudioSource.clip = null;
			return;
		}
		this.mAudioSource.clip = (Resources.Load("Audio/tulongaudio/bossdie", typeof(AudioClip)) as AudioClip);
		if (this.mAudioSource.enabled)
		{
			if (this.mAudioSource.isPlaying)
			{
				this.mAudioSource.Stop();
			}
			base.GetComponent<AudioSource>().Play();
		}
	}
}
