/*
 * Skills screen that switches among three pages and moves to other game states through
 * WindowsController. Init runs once on the first Update, not in Start, and opens the magic page
 * and the first tutorial step. ShowHeroPage does nothing before that.
 */
using UnityEngine;

public class SkillsScreen : BasicWindow
{
    public static SkillsScreen Instance;

    /// <summary>
    /// Indexed 0 hero, 1 fort and 2 magic, so it needs at least three entries.
    /// </summary>
    public GameObject[] Pages;
    /// <summary>
    /// Becomes true after the first Update has run Init.
    /// </summary>
    bool InitAfterUpdate;

    void OnEnable()
    {
        
    }

    void Start()
    {     
		
    }

    public void ToFortune()
    {
        WindowsController.Instance.StartFadeTo(global::EGameState.FORTUNE_WHEEL);
    }

    public void ToMainMenu()
    {
        WindowsController.Instance.StartFadeTo(global::EGameState.MAIN_SCREEN);
    }

    public void Init()
    {       

        ShowMagicPage();
        
        
		TutorialManager.Instance.ShowTutorial("Tutorial_1");

    }

    public override void Close() {
        // Closing completes the last skills tutorial step and returns to the game state.
        TutorialManager.Instance.CompleteTutorial("Tutorial_4");
        WindowsController.Instance.StartFadeTo(global::EGameState.GAME);
    }

    public void Update()
    {
        if (!InitAfterUpdate)
        {
            Init();
            InitAfterUpdate = true;
        }
    }  

    public void ShowHeroPage()
    {   
        if (InitAfterUpdate)
        {
            Pages[0].SetActive(true);
            Pages[1].SetActive(false);
            Pages[2].SetActive(false);
            TutorialManager.Instance.CompleteTutorial("Tutorial_1");
            // The next step is shown only when the first is reported complete.
            if (TutorialManager.Instance.CheckTutorialState("Tutorial_1"))
            {
                TutorialManager.Instance.ShowTutorial("Tutorial_2");
            }
        }  

    }

    public void ShowFortPage()
    {
        Pages[0].SetActive(false);
        Pages[1].SetActive(true);
        Pages[2].SetActive(false);

    }

    public void ShowMagicPage()
    {

        Pages[0].SetActive(false);
        Pages[1].SetActive(false);
        Pages[2].SetActive(true);
    }  
}
