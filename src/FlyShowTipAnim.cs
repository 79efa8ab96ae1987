/*
 * Moves this panel up and down from a fixed start position that is reset on every enable, and
 * hides the panel when the close object is clicked.
 */
using UnityEngine;

public class FlyShowTipAnim : MonoBehaviour {

	private float offset = 0;
    int dir = 1;
	private float distance = 10f;
	public GameObject close;
	void Start(){
		UIEventListener.Get (close).onClick = OnCloseClick;
	}
	
	void OnCloseClick(GameObject obj){
		this.gameObject.SetActive(false);
	}
	void OnEnable()
    {
        dir = 1;
        offset = 0;
        this.transform.localPosition = new Vector3(0, 75, 0);
    }

	void Update () {
		// offset follows the same step as the move below, so the panel swings between its start
		// height and about 10 units above it, turning at each end.
		offset +=  distance*Time.deltaTime * dir*1.5f;
        if (offset > distance)
        {
            dir = -1;
        }
        else if (offset < 0)
        {
            dir = 1;
        }
        transform.localPosition += new Vector3(0, dir * distance * Time.deltaTime*1.5f, 0);
	}
}
