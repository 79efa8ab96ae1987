using UnityEngine;

// 角色的技能、喊声、脚步音效：按音效号播放 Resources/Audio/<号> 的声音
public class SkillSound : MonoBehaviour
{
	private AudioSource mAudioSource;

	public void PlaySound(int ID)
	{
		if (mAudioSource == null)
			mAudioSource = GetComponent<AudioSource>();
		if (mAudioSource == null)
			mAudioSource = gameObject.AddComponent<AudioSource>();
		mAudioSource.clip = Resources.Load("Audio/" + ID, typeof(AudioClip)) as AudioClip;
		if (mAudioSource.enabled && mAudioSource.clip != null)
		{
			if (mAudioSource.isPlaying)
				mAudioSource.Stop();
			mAudioSource.Play();
		}
	}
}
