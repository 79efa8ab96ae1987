/*
 * Plays one of three assigned clips as 2D sound, chosen by a numeric ID. An unmatched ID replays
 * whatever clip was last set, and Start must run before PlaySound.
 */
using UnityEngine;

public class LevelUpHDTSSound : MonoBehaviour
{
	public AudioClip _10215;

	public AudioClip _10216;

	public AudioClip _10219;

	private AudioSource mAudioSource;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(int ID)
	{
		int num = ID;
		switch (num)
		{
		case 10215:
			this.mAudioSource.clip = this._10215;
			break;
		case 10216:
			this.mAudioSource.clip = this._10216;
			break;
		case 10219:
			this.mAudioSource.clip = this._10219;
			break;
		}
		if (this.mAudioSource.enabled)
		{
			this.mAudioSource.Play();
		}
	}
}
