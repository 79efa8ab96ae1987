/*
 * Sets up a dialog checkbox with a label and a widget size, and passes its event link to the
 * paired dialog button when clicked. Before any click, Button must be assigned through GetBtton or
 * in the inspector.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class DialogCheckBox : MonoBehaviour
{
	public DialogEventHandler handler;

	public GameObject CheckBox;

	public UILabel Label;

	private string event_link;

	private string text;

	private int width;

	private int height;

	public NewDialogButton Button;

	public void init(DialogEventHandler handler, string event_link, int width, int height, string text)
	{
		this.event_link = event_link;
		this.width = width;
		this.height = height;
		this.text = text;
		this.CheckBoxInit();
	}

	public void GetBtton(NewDialogButton Button)
	{
		this.Button = Button;
	}

	private void CheckBoxInit()
	{
		// With null or empty text, the checkbox keeps its previous size and active state.
		if (!string.IsNullOrEmpty(this.text))
		{
			this.Label.text = this.text;
			UIWidget component = this.CheckBox.GetComponent<UIWidget>();
			component.width = this.width;
			component.height = this.height;
			this.CheckBox.SetActive(true);
		}
	}

	public void OnClick()
	{
		this.Button.receiveEvent(this.event_link);
	}
}
