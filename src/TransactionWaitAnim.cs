/*
 * Fades a background sprite out over _Time seconds, then destroys its object.
 */
using UnityEngine;

public class TransactionWaitAnim : MonoBehaviour {

    public UISprite Bg;

    public float _Time = 5;

    float u_Time = 0.1f;

    float O_Time;

    float cutAlpha;

	void Start ()
    {
        // Defaults give 0.02, so alpha falls 0.2 per second and reaches 0 after 5 seconds.
        cutAlpha = 100 / (_Time / u_Time) / 100;
	}
	
    void Update ()
    {
        O_Time += Time.deltaTime / Time.timeScale;

        Bg.alpha = 1 - (O_Time / u_Time) * cutAlpha;

        if (Bg.alpha <= 0)
            Destroy(this.gameObject);
	}
}
