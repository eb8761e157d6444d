/*
 * Shows one-time tutorials one at a time from a queue and remembers finished ones through
 * ConfigManager. ShowTutorial enqueues an unfinished id that is not queued yet and starts it when
 * the queue was empty.
 * The head of the queue is the tutorial on screen. CompleteTutorial marks it done, removes its
 * object and moves on to the next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TutorialManager: MonoBehaviour
{

    Queue<string> tutorialQueue;
    public GameObject currentTutorialObject;
    string currentTutorialID;

    private static TutorialManager instance = null;
    public static TutorialManager Instance
    {
        get
        {
            // Created on demand. AddComponent runs Awake right away, so the queue exists before
            // the first call.
            if (instance == null)
            {
                GameObject obj = new GameObject("TutorialManager");
                instance = obj.AddComponent<TutorialManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
        tutorialQueue = new Queue<string>();
    }



    public bool CheckTutorialState(string tutorialid)
    {
        int status = ConfigManager.Instance.GetParameterAsInt(tutorialid,0);
        // Any nonzero stored value counts as completed.
        if (status == 0)
            return false;     
        else
            return true;
    }

    public void ShowTutorial(string tutorialid)
    {
        if (!CheckTutorialState(tutorialid))
        {
            if (!tutorialQueue.Contains(tutorialid))
            {
                tutorialQueue.Enqueue(tutorialid);
                if (tutorialQueue.Count == 1)
                    NextTutorial();
            }
        }
    }

    public void CompleteTutorial(string tutorialid)
    {
        if (!CheckTutorialState(tutorialid))
        {
            if (currentTutorialID == tutorialid)
            {
                print("Complete tutorial");
                // The current tutorial is always the queue head, because NextTutorial only peeks.
                tutorialQueue.Dequeue();
                ConfigManager.Instance.SetParameterAsInt(tutorialid,1);

                if (currentTutorialObject != null)
                    Destroy(currentTutorialObject);

                NextTutorial();
            }
        }
    }

    void NextTutorial()
    {
        if (tutorialQueue.Count > 0)
        {
            currentTutorialID = tutorialQueue.Peek();
            ShowCurrentTutorial();
        }
    }

    void ShowCurrentTutorial()
    {
        // The prefab is loaded from Resources/Tutorial/ by the tutorial id and placed under the
        // top GUI panel.
        currentTutorialObject = NGUITools.AddChild(WindowsController.Instance.TopGUIPanel,(GameObject)Resources.Load("Tutorial/" + currentTutorialID, typeof(GameObject)));
    }
}
