/*
 * Game-over window: Start plays loseSound with its volume tweened from 0 to 1 over half a second,
 * fades the music and may show an ad. Close goes to the skills screen instead of destroying the
 * window.
 */
using UnityEngine;

public class GameOverScreen : BasicWindow 
{
	public AudioClip loseSound;

	public void Start()
	{
		audio.clip = loseSound;
		audio.Play();
		audio.volume = 0;
		iTween.AudioTo(gameObject,iTween.Hash("volume", 1f, "time", 0.5f) );
		MusicController.Instance.FaddingSound();

        int isShow = ConfigManager.Instance.GetParameterAsInt("isShowAD", 1);
        int adCounter = ConfigManager.Instance.GetParameterAsInt("adCounterWin", 1);

        // An ad shows when isShowAD is 1 on every fifth show counting from 0; adCounterWin parity
        // alternates between Chartboost (even) and AdBuddiz (odd).
        if (isShow == 1 && WindowsController.Instance.winLoseShows % 5 == 0)
        {
            if (adCounter % 2 == 0)
            {
                IWChartboostManager.Instance.ShowInterstitial();
            }
            else
            {
                AdBuddizBinding.ShowAd();
            }
            ConfigManager.Instance.SetParameterAsInt("adCounterWin", adCounter + 1);
        }
        WindowsController.Instance.winLoseShows++;
    }

    public override void Close ()
    {
        WindowsController.Instance.StartFadeTo(EGameState.SKILLS);
    }
}
