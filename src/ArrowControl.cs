/*
 * Keeps at most one entry of arrows active: ShowArrow activates the one at index and hides the
 * rest, changing only entries whose state differs; HideAll deactivates every entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArrowControl : MonoBehaviour {
    public List<GameObject> arrows;

    private void ShowArrow(int index)
    {
        for (int i = 0; i < arrows.Count; i++)
        {
            if (i == index)
            {
                if (!arrows[i].activeSelf) arrows[i].SetActive(true);
            }
            else
            {
                if (arrows[i].activeSelf) arrows[i].SetActive(false);
            }
        }
    }

    private void HideAll()
    {
        foreach (GameObject arrow in arrows) arrow.SetActive(false);
    }
}
