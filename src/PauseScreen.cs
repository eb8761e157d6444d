/*
 * Pause menu buttons: Restore closes and calls Statistics.Pause; MainMenu closes, fades to the
 * main screen and stops the Generator.
 */
using UnityEngine;

public class PauseScreen : BasicWindow 
{
	public void Restore()
	{
		Close();
		Statistics.Instance.Pause();
	}
	
	public void MainMenu()
	{
		Close();
		WindowsController.Instance.StartFadeTo(EGameState.MAIN_SCREEN);
		Generator.Instance.CanGenerate = false;
		Generator.Instance.ClearGenerator();
	}
}
