/*
 * Exposes the child object that holds a page's item grid.
 */
using UnityEngine;

public class GroupPage : MonoBehaviour
{
    public GameObject grid;

    public GameObject GetGrid()
    {
        return this.grid;
    }
}
