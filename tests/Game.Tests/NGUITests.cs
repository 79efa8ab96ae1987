// Tests of the NGUI stand-in (stubs/NGUI): clicks through UICamera.Notify, grid layout, toggle groups, tweens on the
// game clock and label links.
using System;
using UnityEngine;
using Xunit;

[Collection("EngineLoop")]
public class NGUITests : IDisposable
{
	public class Receiver : MonoBehaviour
	{
		public GameObject sender { get; private set; }

		void Pressed(GameObject go) { sender = go; }
	}

	public NGUITests() { EngineLoop.Reset(); }

	public void Dispose() { EngineLoop.Reset(); }

	[Fact]
	public void Notify_OnClick_ReachesListenerButtonAndButtonMessage()
	{
		GameObject go = new GameObject("button");
		GameObject clicked = null, hovered = null;
		UIEventListener.Get(go).onClick = delegate (GameObject g) { clicked = g; hovered = UICamera.hoveredObject; };
		int buttonClicks = 0;
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(delegate { buttonClicks++; }));
		Receiver receiver = new GameObject("receiver").AddComponent<Receiver>();
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = receiver.gameObject;
		message.functionName = "Pressed";

		UICamera.Notify(go, "OnClick", null);

		Assert.Same(go, clicked);
		Assert.Same(go, hovered);
		Assert.Null(UICamera.hoveredObject);
		Assert.Equal(1, buttonClicks);
		Assert.Same(go, receiver.sender);

		go.GetComponent<UIButton>().enabled = false;
		UICamera.Notify(go, "OnClick", null);
		Assert.Equal(1, buttonClicks);
	}

	[Fact]
	public void Grid_Reposition_LaysOutActiveChildrenSortedInCells()
	{
		UIGrid grid = new GameObject("grid").AddComponent<UIGrid>();
		grid.cellWidth = 100f;
		grid.cellHeight = 50f;
		grid.maxPerLine = 2;
		grid.sorted = true;
		foreach (string name in new[] { "d", "b", "hidden", "a", "c" })
			new GameObject(name).transform.parent = grid.transform;
		grid.transform.Find("hidden").gameObject.SetActive(false);

		grid.Reposition();

		Assert.Equal(new Vector3(0f, 0f, 0f), grid.transform.Find("a").localPosition);
		Assert.Equal(new Vector3(100f, 0f, 0f), grid.transform.Find("b").localPosition);
		Assert.Equal(new Vector3(0f, -50f, 0f), grid.transform.Find("c").localPosition);
		Assert.Equal(new Vector3(100f, -50f, 0f), grid.transform.Find("d").localPosition);

		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.repositionNow = true;
		EngineLoop.RunFrame();
		Assert.Equal(new Vector3(0f, -50f, 0f), grid.transform.Find("b").localPosition);
		Assert.Equal(new Vector3(100f, 0f, 0f), grid.transform.Find("c").localPosition);
	}

	[Fact]
	public void Toggle_GroupKeepsOneOn_AndRaisesOnChange()
	{
		UIToggle a = new GameObject("a").AddComponent<UIToggle>();
		UIToggle b = new GameObject("b").AddComponent<UIToggle>();
		UIToggle other = new GameObject("other").AddComponent<UIToggle>();
		a.group = b.group = 1;
		other.group = 2;
		int changes = 0;
		a.onChange.Add(new EventDelegate(delegate { changes++; }));
		a.value = true;
		other.value = true;

		UICamera.Notify(b.gameObject, "OnClick", null);
		UICamera.Notify(b.gameObject, "OnClick", null);

		Assert.False(a.value);
		Assert.True(b.value);
		Assert.True(other.value);
		Assert.Equal(2, changes);
	}

	[Fact]
	public void Tween_MovesOnTheGameClock_ThenFinishesOnce()
	{
		UISprite sprite = new GameObject("sprite").AddComponent<UISprite>();
		int finished = 0;
		TweenAlpha tween = TweenAlpha.Begin(sprite.gameObject, 0.5f, 0f);
		tween.ignoreTimeScale = false;
		EventDelegate.Add(tween.onFinished, new EventDelegate(delegate { finished++; }));

		EngineLoop.RunFrame(0.25f);
		Assert.Equal(0.5f, sprite.alpha, 3);
		Assert.Equal(0, finished);
		EngineLoop.RunFrame(0.25f);
		EngineLoop.RunFrame(0.25f);

		Assert.Equal(0f, sprite.alpha);
		Assert.Equal(1, finished);
		Assert.False(tween.enabled);

		tween.PlayReverse();
		EngineLoop.RunFrame(0.5f);
		Assert.Equal(1f, sprite.alpha);
		Assert.Equal(2, finished);
	}

	[Fact]
	public void Label_GetUrlAtPosition_FindsTheLinkUnderThePoint()
	{
		UILabel label = new GameObject("label").AddComponent<UILabel>();
		label.pivot = UIWidget.Pivot.TopLeft;
		label.fontSize = 20;
		label.width = 40;
		label.text = "[ff0000]ab[-][url=go]cd[/url]ef";

		Assert.Equal("abcdef", NGUIText.StripSymbols(label.text));
		Assert.Equal(40, label.height);
		Assert.Null(label.GetUrlAtPosition(new Vector2(15f, -5f)));
		Assert.Equal("go", label.GetUrlAtPosition(new Vector2(25f, -5f)));
		Assert.Null(label.GetUrlAtPosition(new Vector2(5f, -25f)));
	}
}
