/*
 * Applies a texture to this object's renderer using the configured shader, reusing the shared
 * material when one exists.
 */
using UnityEngine;
using InterMsg;

public class MmsMap : MonoBehaviour {
	public Shader shader;
	public void SetTexture(Texture texture) {
		Renderer render = GetComponent<Renderer>()as Renderer;
		// Editing sharedMaterial affects every renderer that shares it. Otherwise a new material
		// is created for this renderer alone.
		if(render.sharedMaterial != null){
			render.sharedMaterial.shader = shader;
			render.sharedMaterial.mainTexture = texture;
		}
		else{
			Material mat = new Material(shader);
			mat.mainTexture = texture;
			render.material = mat;
		}
	}
	
}
