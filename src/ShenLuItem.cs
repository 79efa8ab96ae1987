/// <summary>
/// Shows an item icon loaded over the network into a UITexture, with a loading indicator until the
/// texture arrives, and opens an item tip on click. Init stores the id, starts the load and reads
/// the item's quality. LoadDone5 builds a material with Item_Shader from the returned bytes.
/// StartItemEffect uses the stored quality to pick an effect colour and then shows or hides the
/// ItemEffect sprite.
/// </summary>
public class ShenLuItem : UnityEngine.MonoBehaviour
{
	public int itemId;

	public UnityEngine.GameObject frame;

	public string iconHead;

	public UnityEngine.GameObject loading;

	private string ImageFormat;

	public UITexture itemTexture;

	private string str;

	public UnityEngine.Shader Item_Shader;

	public UISprite ItemEffect;

	private bool OpenEffect;

	private string EffectColor;

	private int quality;

	public ShenLuItem()
	{
		this.ImageFormat = ".png";
		this.EffectColor = string.Empty;
	}

	private void Awake()
	{
		this.loading.SetActive(false);
	}

	public void Init(int i)
	{
		this.itemId = i;
		this.SetIcon();
		// Quality is read after SetIcon has started the load, and StartItemEffect needs it later.
		this.quality = Global.mInterClient.mItemDesp2[this.itemId].mQuality;
	}

	public void OnClick()
	{
		// Clicks made before the icon has loaded are ignored.
		if (this.itemTexture.mainTexture == null)
		{
			return;
		}
		Global.uiMsgReceive.itemTipPanel.Init(null, this.itemId, string.Empty, true, true, -1);
		// The tip panel gets frame as its target, and frame is shown along with it.
		Global.uiMsgReceive.itemTipPanel.mTargetTip = this.frame;
		this.frame.SetActive(true);
	}

	public void SetIcon()
	{
		this.loading.SetActive(true);
		// For example, itemId 1001 requests data/i/1001.png.
		this.str = "data/i/" + this.itemId + this.ImageFormat;
		Global.netload.LoadData(this.str, new AFEngine.LoadCallback(this.LoadDone5), this.itemTexture, false);
	}

	private void LoadDone5(object retValue, object param)
	{
		byte[] array = (byte[])retValue;
		if (array == null)
		{
			// A null result leaves the loading indicator visible.
			return;
		}
		UnityEngine.Texture2D texture = Global.byte2texture(array);
		if (texture != null)
		{
			UnityEngine.Material material = new UnityEngine.Material(this.Item_Shader);
			material.mainTexture = texture;
			this.itemTexture.material = material;
			this.itemTexture.MakePixelPerfect();
		}
		if (this.itemTexture.mainTexture != null)
		{
			this.loading.SetActive(false);
		}
	}

	private void StartItemEffect()
	{
		if (this.itemTexture.mainTexture == null)
		{
			EquipUtil.AddItemEffect(this.ItemEffect, string.Empty, null);
			return;
		}
		this.EffectColor = EquipUtil.GetEffectColor(this.quality, null);
		this.ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
		this.OpenEffect = true;
		if (this.OpenEffect && this.ItemEffect != null && this.ItemEffect.atlas != null && this.EffectColor != string.Empty)
		{
			if (!this.ItemEffect.gameObject.activeSelf)
			{
				this.ItemEffect.gameObject.SetActive(true);
			}
			EquipUtil.AddItemEffect(this.ItemEffect, this.EffectColor, null);
			if (this.ItemEffect.color.a < 98f || this.ItemEffect.color.a > 102f)
			{
				this.ItemEffect.color = UnityEngine.Color.white;
			}
		}
		// Hides the effect when no atlas or colour is available.
		if ((!this.OpenEffect || this.ItemEffect.atlas == null || this.EffectColor == string.Empty) && this.ItemEffect != null && this.ItemEffect.gameObject.activeSelf)
		{
			this.ItemEffect.gameObject.SetActive(false);
		}
	}
}
