/*
 * Gives this object's renderer a new material built from the shader and the texture on every call.
 */
using UnityEngine;

public class MapCube : MonoBehaviour {
	public Shader shader;
	public void SetTexture(Texture2D texture) {
		Material mat = new Material(shader);
		mat.mainTexture = texture;
		GetComponent<Renderer>().material = mat;
	}
}
