/*
 * Plays a 2D clip on request and, after PlaySound(10300), replays that clip after each eight
 * seconds of silence while the source is enabled and DisplayMap.mTarget is null.
 */
using UnityEngine;

public class DengLuSound : MonoBehaviour
{
	public AudioClip _10300;

	private AudioSource mAudioSource;

	private float looptime;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	private void Update()
	{
		if (this.mAudioSource.isPlaying || this.mAudioSource.clip != this._10300 || !this.mAudioSource.enabled || DisplayMap.mTarget != null)
		{
			return;
		}
		if (this.looptime < 8f)
		{
			this.looptime += Time.deltaTime;
			return;
		}
		this.looptime = 0f;
		this.mAudioSource.Play();
	}

	public void PlaySound(int ID)
	{
		int num = ID;
		if (num == 10300)
		{
			// Built-in looping is off so that Update's timer sets the gap between plays.
			this.mAudioSource.loop = false;
			this.mAudioSource.clip = this._10300;
		}
		if (this.mAudioSource.enabled)
		{
			this.mAudioSource.Play();
		}
	}
}
