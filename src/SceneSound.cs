/*
 * Plays one of two scene clips as 2D sound, chosen by state name. An unknown state replays the
 * last clip.
 */
using UnityEngine;

public class SceneSound : MonoBehaviour
{
	private AudioSource mAudioSource;

	public AudioClip feixie;

	public AudioClip renwu;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(string state)
	{
		// Looping is switched off on every call, whatever was set before.
		this.mAudioSource.loop = false;
		switch (state)
		{
		case "feixie":
			this.mAudioSource.clip = this.feixie;
			break;
		case "renwu":
			this.mAudioSource.clip = this.renwu;
			break;
		}
		if (this.mAudioSource.enabled)
		{
			this.mAudioSource.Play();
		}
	}
}
