// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture), their assets (UIAtlas, UIFont), UIDrawCall,
// UIWidgetContainer and NGUILinkText: each holds what is set on it; a label measures its text with NGUIText; nothing
// is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
}

// The link a clickable text stands for; click handlers read it from the clicked object.
public class NGUILinkText : MonoBehaviour
{
	public string linkText;
}

public class UIFont : MonoBehaviour
{
	private UnityEngine.Object mDynamicFont;

	public UnityEngine.Object dynamicFont
	{
		get { return mDynamicFont; }
		set { mDynamicFont = value; }
	}
}

// The batch a widget is drawn in: here only its render queue, the panel's starting queue plus the widget's depth.
public class UIDrawCall
{
	public enum Clipping { None, SoftClip }

	public int renderQueue;
}

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, TopRight, Left, Center, Right }

	public bool autoResizeBoxCollider;

	private Color mColor = Color.white;
	private Pivot mPivot = Pivot.Center;
	private int mWidth = 100;
	private int mHeight = 100;
	private int mDepth;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public virtual int width
	{
		get { return mWidth; }
		set { mWidth = value; Changed(); }
	}

	public virtual int height
	{
		get { return mHeight; }
		set { mHeight = value; Changed(); }
	}

	public Vector2 localSize
	{
		get { return new Vector2(width, height); }
	}

	public UIDrawCall drawCall
	{
		get
		{
			UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
			if (panel == null) return null;
			UIDrawCall dc = new UIDrawCall();
			dc.renderQueue = panel.startingRenderQueue + depth;
			return dc;
		}
	}

	// Where the pivot sits in the widget's rectangle: (0,0) lower left, (1,1) upper right.
	internal Vector2 pivotOffset
	{
		get
		{
			switch (mPivot)
			{
				case Pivot.TopLeft: return new Vector2(0f, 1f);
				case Pivot.TopRight: return new Vector2(1f, 1f);
				case Pivot.Left: return new Vector2(0f, 0.5f);
				case Pivot.Right: return new Vector2(1f, 0.5f);
				default: return new Vector2(0.5f, 0.5f);
			}
		}
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// Puts the widget on whole pixels.
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3((float)Math.Round(pos.x), (float)Math.Round(pos.y), pos.z);
	}

	// Fits the object's BoxCollider to the widget's rectangle.
	public void ResizeCollider()
	{
		BoxCollider box = NGUITools.Own<BoxCollider>(gameObject);
		if (box == null) return;
		Vector2 po = pivotOffset;
		int w = width, h = height;
		box.center = new Vector3((0.5f - po.x) * w, (0.5f - po.y) * h, box.center.z);
		box.size = new Vector3(w, h, box.size.z);
	}

	protected void Changed()
	{
		if (autoResizeBoxCollider) ResizeCollider();
	}
}

public class UISprite : UIWidget
{
	private UIAtlas mAtlas;
	private string mSpriteName;
	private float mFillAmount = 1f;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	private Texture mTexture;
	private Material mMaterial;
	private Shader mShader;
	private float mFillAmount = 1f;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	public Shader shader
	{
		get { return mShader; }
		set { mShader = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	// Takes the texture's own size.
	public override void MakePixelPerfect()
	{
		if (mTexture != null) SetDimensions(mTexture.width, mTexture.height);
		base.MakePixelPerfect();
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }
	public enum Overflow { ShrinkContent, ResizeFreely, ResizeHeight }
	public enum Crispness { Never }

	private string mText = "";
	private UIFont mFont;
	private int mFontSize = 16;
	private int mSpacingX;
	private int mSpacingY;
	private int mMaxLineCount;
	private Overflow mOverflow = Overflow.ResizeHeight;
	private NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;

	public bool useFloatSpacing;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
	public Crispness keepCrispWhenShrunk = Crispness.Never;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; Changed(); }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; Changed(); }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { mSpacingX = value; Changed(); }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { mSpacingY = value; Changed(); }
	}

	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set { mMaxLineCount = value; Changed(); }
	}

	// ResizeHeight (the default here): height follows the text wrapped at width; ResizeFreely: both follow it.
	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { mOverflow = value; Changed(); }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}

	public override int width
	{
		get { return mOverflow == Overflow.ResizeFreely ? (int)Math.Ceiling(printedSize.x) : base.width; }
		set { base.width = value; }
	}

	public override int height
	{
		get { return mOverflow == Overflow.ShrinkContent ? base.height : Math.Max(mFontSize, (int)Math.Ceiling(printedSize.y)); }
		set { base.height = value; }
	}

	// The size of the printed text.
	public Vector2 printedSize
	{
		get
		{
			UpdateNGUIText();
			return NGUIText.CalculatePrintedSize(NGUIText.StripSymbols(mText));
		}
	}

	// Hands this label's settings to NGUIText.
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = mFontSize;
		NGUIText.rectWidth = mOverflow == Overflow.ResizeFreely ? 1000000f : base.width;
		NGUIText.spacingX = mSpacingX;
		NGUIText.spacingY = mSpacingY;
		NGUIText.maxLines = mMaxLineCount;
	}

	// The link ([url=...]) under a point in the label's own space, or null.
	public string GetUrlAtPosition(Vector2 localPos)
	{
		List<string> urls = new List<string>();
		string printed = NGUIText.Parse(mText, urls);
		Vector2 po = pivotOffset;
		float left = -po.x * width;
		float top = (1f - po.y) * height;
		UpdateNGUIText();
		int i = NGUIText.GetCharIndexAt(printed, new Vector2(localPos.x - left, localPos.y - top));
		return i >= 0 ? urls[i] : null;
	}

	public string GetUrlAtPosition(Vector3 worldPos)
	{
		return GetUrlAtPosition((Vector2)transform.InverseTransformPoint(worldPos));
	}
}
