/*
 * HUD singleton that shows the coin, diamond and level labels and toggles game pause. Because
 * Awake registers the instance, the GlobalVariables coin and diamond setters can refresh these
 * labels whenever the values change.
 */
using UnityEngine;

public class Statistics : MonoBehaviour
{
    public static Statistics Instance;
    public UILabel CoinsText;
    public UILabel DiamondsText;
    public UILabel CurentLevel;
    public UICheckbox PauseButton;
    public bool IsPaused = false;

    void Awake()
    {
        Instance = this;
    }

    public void Start()
    {
        // The labels are filled from current values once at start; later changes arrive through
        // the GlobalVariables setters.
        CurentLevel.text = LevelStatistics.ActiveLevel.ToString();

        CoinsText.text = GlobalVariables.Coins.ToString();
        DiamondsText.text = GlobalVariables.Diamonds.ToString();
    }

    public void AddCoins(int _value)
    {
        // Going through the property also saves the new total to PlayerPrefs.
        GlobalVariables.Coins += _value;
    }

    public void Pause()
    {
        IsPaused = !IsPaused;
        if (IsPaused)
        {
            // A time scale of 0 stops scaled-time timers and coroutines such as the hero's shot
            // window.
            Time.timeScale = 0;
            WindowsController.Instance.ShowPause();
        }
        else
        {
            Time.timeScale = 1;
            // Unchecking the checkbox puts the pause button back in sync when the game resumes.
            PauseButton.isChecked = false;
        }
    }
}
