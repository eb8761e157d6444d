/*
 * Wraps a tutorial identifier string behind a read-write property.
 */
using UnityEngine;

public class Tutorial {

    string tutorialid;

    public string Tutorialid
    {
        get
        {
            return tutorialid;
        }

        set
        {
            tutorialid = value;
        }
    }

    public void InitTutorial()
    {

    }

    public void CompleteTutorial()
    {

    }
}
