/*
 * Listens for a UI message whose name is "ui" joined with 32769 and turns on this panel.
 * Achievement tips are delayed half a second. Each message creates a prefab copy under this
 * transform and passes it to NewFunctionNoticeController, which parses and animates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using AFEngine;
using InterSource;

public class NewFunctionPanel : MonoBehaviour
{
	public GameObject prefab;
	
	void Awake()
	{
		AFEngine.MsgDispatch.AddListener("ui" + 32769, AddNotice);
	}
	
	void AddNotice(object param)
	{
		this.gameObject.SetActive(true);
		float wait = 0;
		if(param != null && param.GetType() == typeof(AchieveParam))
			wait = 0.5f;
		StartCoroutine(RealAddNotice(param, wait));
		
		
	}
	
	IEnumerator RealAddNotice(object param, float wait = 0)
	{
		yield return new WaitForSeconds(wait);
		// The copy is reset to the panel's origin at unit scale, so the controller's tweens start
		// from zero.
		GameObject go = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		// Without a controller, or with a null param, the copy stays unparsed.
		NewFunctionNoticeController control = NewFunctionNoticeController.Instance;
		if(control != null)
		{
			NewFunctionNotice notice = go.GetComponent<NewFunctionNotice>();
			if(param != null && notice != null)
			{
				control.ParseXmlAndTween(param, notice);
			}
		}
	}
}
