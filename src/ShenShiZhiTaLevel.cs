/*
 * Places a label 200 units below its anchor; MoveOver fades it 0.2 alpha per frame, then destroys
 * it.
 */
using UnityEngine;
using System.Collections;

public class ShenShiZhiTaLevel : MonoBehaviour 
{
    public Transform Anchor;
    public UILabel _Label;

    void Start()
    {
        // Anchor must be set before Start runs.
        float LocalY = Anchor.localPosition.y;
        transform.localPosition = new Vector3(0, LocalY - 200, 0);
    }

    public void MoveOver()
    {
        StartCoroutine( FadeOut());
    }

    private IEnumerator FadeOut()
    {
        while (true)
        {
            _Label.alpha -= 0.2f;
            if (_Label.alpha <= 0.2f)
            {
                break;
            }
            yield return false;
        }
        
        Destroy(gameObject);
        yield return false;
    }
}
