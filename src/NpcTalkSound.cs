/*
 * Plays a talk clip chosen by a state string, as 2D sound, on the AudioSource fetched from the
 * same object at Start. The state names match the constants in NPCTALKAUDIOSTATE.
 */
using UnityEngine;

public class NpcTalkSound : MonoBehaviour
{
	/// <summary>
	/// Each clip field is named after the state string that selects it.
	/// </summary>
	public AudioClip biqichengzhu;

	public AudioClip cangku;

	public AudioClip chuansongyuan;

	public AudioClip jingyanfuben;

	public AudioClip wulinzhengba;

	public AudioClip xinshouzhidaoyuan;

	public AudioClip yaodianshangren;

	public AudioClip xiangyaofumo;

	public AudioClip sanzudingli;

	public AudioClip bosstiaozhan;

	public AudioClip tumozhanchang;

	public AudioClip openmall;

	public AudioClip closemall;

	private AudioSource mAudio;

	private void Start()
	{
		// PlaySound uses this reference, so it must not be called before Start has run.
		this.mAudio = base.GetComponent<AudioSource>();
	}

	public void PlaySound(string state)
	{
		// Stopping first makes a new request restart the audio, even when the same clip is chosen
		// again.
		if (this.mAudio.isPlaying)
		{
			this.mAudio.Stop();
		}
		// Each case sets spatialBlend to 0, so the clip plays without 3D positioning, and assigns
		// its clip only when it differs from the current one. An unknown state changes nothing
		// here, so the last clip plays again.
		switch (state)
		{
		case "biqichengzhu":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.biqichengzhu)
			{
				this.mAudio.clip = this.biqichengzhu;
			}
			break;
		case "cangku":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.cangku)
			{
				this.mAudio.clip = this.cangku;
			}
			break;
		case "chuansongyuan":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.chuansongyuan)
			{
				this.mAudio.clip = this.chuansongyuan;
			}
			break;
		case "jingyanfuben":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.jingyanfuben)
			{
				this.mAudio.clip = this.jingyanfuben;
			}
			break;
		case "wulinzhengba":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.wulinzhengba)
			{
				this.mAudio.clip = this.wulinzhengba;
			}
			break;
		case "xinshouzhidaoyuan":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.xinshouzhidaoyuan)
			{
				this.mAudio.clip = this.xinshouzhidaoyuan;
			}
			break;
		case "yaodianshangren":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.yaodianshangren)
			{
				this.mAudio.clip = this.yaodianshangren;
			}
			break;
		case "xiangyaofumo":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.xiangyaofumo)
			{
				this.mAudio.clip = this.xiangyaofumo;
			}
			break;
		case "sanzudingli":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.sanzudingli)
			{
				this.mAudio.clip = this.sanzudingli;
			}
			break;
		case "bosstiaozhan":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.bosstiaozhan)
			{
				this.mAudio.clip = this.bosstiaozhan;
			}
			break;
		case "tumozhanchang":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.tumozhanchang)
			{
				this.mAudio.clip = this.tumozhanchang;
			}
			break;
		case "openmall":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.openmall)
			{
				this.mAudio.clip = this.openmall;
			}
			break;
		case "closemall":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.closemall)
			{
				this.mAudio.clip = this.closemall;
			}
			break;
		}
		// A disabled AudioSource does not play, but the clip assignment above still holds, so the
		// next Play uses it.
		if (this.mAudio.enabled)
		{
			this.mAudio.Play();
		}
	}
}
