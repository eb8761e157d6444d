/*
 * Mirrors this component's enabled state onto every object in SetContainer: enabling activates
 * them all, and disabling deactivates them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClothesSetController : MonoBehaviour {

    public List<GameObject> SetContainer;

    private void OnEnable() 
    {
        foreach (GameObject item in SetContainer)
        {
            item.SetActive(true);
        }

    }
    private void OnDisable()
    {
        foreach (GameObject item in SetContainer)
        {
            item.SetActive(false);
        }
    }
}
