/*
 * Tracks pop-ups in the order they were last registered; on the back key it closes the newest one
 * still active, discarding any already-closed entries it passes over.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackButtonManager : MonoBehaviour
{
    public static BackButtonManager instance;
    private List<GameObject> popUps = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    public void AddPopUp(GameObject popUp)
    {
        // Removing first keeps one entry per pop-up and moves a re-added one to the newest end.
        popUps.Remove(popUp);
        popUps.Add(popUp);
    }

    //! The device's back key closes the newest pop-up still open
    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return;
        while (popUps.Count > 0)
        {
            GameObject popUp = popUps[popUps.Count - 1];
            popUps.RemoveAt(popUps.Count - 1);
            if (popUp.activeSelf)
            {
                popUp.SetActive(false);
                return;
            }
        }
    }
}
