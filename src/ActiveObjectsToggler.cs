/*
 * Toggle flips each listed object's own active state, so mixed states stay mixed.
 */
using UnityEngine;

public class ActiveObjectsToggler : MonoBehaviour
{
    public GameObject[] ThingsToToggle;

    public void Toggle()
    {
        foreach(var thing in ThingsToToggle)
        {
            thing.SetActive(!thing.activeSelf);
        }
    }
}
