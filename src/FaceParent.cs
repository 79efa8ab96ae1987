/*
 * Sets up the face icons placed under this object when it starts, giving each numbered child a
 * matching sprite and a click area.
 */
using UnityEngine;
using InterMsg;

public class FaceParent : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        //摆放表情
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            int index = 0;
            Vector3 vec = new Vector3(70, 70);

            // Children with non-numeric names are left untouched; a child named "12" shows sprite
            // "12" and gets a 70 by 70 box collider.
            if (int.TryParse(child.gameObject.name, out index))
            {
                child.gameObject.GetComponent<UISprite>().spriteName = child.gameObject.name;
                (child.gameObject.GetComponent<Collider>() as BoxCollider).size = vec;
            }
        }
	}
	
	// Update is called once per frame
	void Update () 
    {

	}
	

}
