/*
 * Shows ConstLabel while Input starts empty. OnCheck hides it and turns the text black once Input
 * holds text.
 */
using UnityEngine;

public class InputControl:MonoBehaviour
{
	public UILabel ConstLabel;
	public UIInput Input;
	public UILabel ChangeLabel;
	void Awake ()
	{
		// Replaces any value set in the inspector with this object's own UILabel.
		ChangeLabel = this.gameObject.GetComponent<UILabel>();
	}
	void Start()
	{
		if (string.IsNullOrEmpty(Input.value)) {
			ConstLabel.gameObject.SetActive (true);	
		} else {
			ConstLabel.gameObject.SetActive(false);
		}
	}
	public void OnCheck()
	{
		if (!string.IsNullOrEmpty(Input.value)) {
			ConstLabel.gameObject.SetActive(false);
			ChangeLabel.color=Color.black;
			Input.activeTextColor=Color.black;
		}
	}
}
