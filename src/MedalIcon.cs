/*
 * Shows a medal icon fetched from a URL. SetMedalIcon stores the URL, clears the old texture and
 * quality effect, then requests the bytes. LoadDone turns the bytes into a texture on a new
 * material and hides the spinner. Update spins the spinner while it is active and reapplies the
 * quality effect every frame.
 */
using AFEngine;
using UnityEngine;

public class MedalIcon : MonoBehaviour
{
	public void Init()
	{
		this.mIcon.gameObject.SetActive(false);
		this.mLoading.SetActive(true);
	}

	private void Update()
	{
		if (this.mLoading.activeSelf)
		{
			// Dividing by timeScale keeps the spin rate steady when game time is slowed or sped
			// up.
			this.mLoadingTime += Time.deltaTime / Time.timeScale;
			if (this.mLoadingTime >= 0.01f)
			{
				this.mLoadingTime = 0f;
				this.mLoading.transform.Rotate(0f, 0f, -8f);
			}
		}
		EquipUtil.AddItemEffect(this.mQualityBG, this.EffectColor, null);
	}

	public void SetMedalIcon(string url, int quality)
	{
		// A repeat call with the current URL returns early, so loading is not restarted.
		if (url == this.mIconUrl)
		{
			return;
		}
		this.mLoading.SetActive(true);
		this.mIconUrl = url;
		this.ClearIcon();
		this.EffectColor = EquipUtil.GetEffectColor(quality, null);
		this.SetMedalTexture(this.mIconUrl);
	}

	public void ClearIcon()
	{
		this.mIcon.mainTexture = null;
		this.mIcon.material = null;
		this.EffectColor = string.Empty;
		EquipUtil.AddItemEffect(this.mQualityBG, this.EffectColor, null);
	}

	private void SetMedalTexture(string url)
	{
		if (url == this.mIconUrl)
		{
			global::Global.netload.LoadData(url, new LoadCallback(this.LoadDone), null, false);
		}
	}

	private void LoadDone(object retValue, object param)
	{
		byte[] image = (byte[])retValue;
		// If the bytes are null or fail to decode, the spinner keeps running and the icon stays
		// hidden.
		if (image != null)
		{
			Texture2D texture2D = global::Global.byte2texture(image);
			if (texture2D != null)
			{
				Material material = new Material(this.mItemShader);
				material.mainTexture = texture2D;
				this.mIcon.material = material;
				this.mIcon.gameObject.SetActive(true);
				this.mLoading.SetActive(false);
			}
		}
	}

	public UITexture mIcon;

	public UISprite mQualityBG;

	public GameObject mLoading;

	public Shader mItemShader;

	private float mLoadingTime;

	/// <summary>
	/// Starts empty, so a first call with an empty URL is ignored.
	/// </summary>
	private string mIconUrl = string.Empty;

	private string EffectColor = string.Empty;
}
