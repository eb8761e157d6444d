/*
 * Builds the achievements row on start, one slot per achievement, and opens a detail window for
 * whichever slot is clicked.
 */
using System.Linq;
using UnityEngine;

public class AchievementsController : MonoBehaviour
{
	public GameObject AchievementSlotPrefab;
	public UIGrid AchievementsGrid;

	private readonly Vector3 WindowStartPosition = new Vector3(0, 0, -6);

	void Start()
	{
		var achievements = IWAchivementManager.Instance.Achives.Values.ToArray();

		for (int i = 0; i < achievements.Length; i++)
		{
			var go = Instantiate(AchievementSlotPrefab) as GameObject;
			go.transform.parent = AchievementsGrid.transform;
			go.transform.position = Vector3.zero;
			// Slots are laid out along x by index, e.g. the third (i = 2) sits at 2 × cellWidth.
			go.transform.localPosition = new Vector3(i * (AchievementsGrid.cellWidth), 0, 0);
			go.transform.localScale = Vector3.one;

			go.GetComponent<AchievementSlot>().SetUpAchievementSlot(achievements[i].AchiveId, AchievementSlotWasClickedHandler);
		}
	}

	private void AchievementSlotWasClickedHandler(string achievementId)
	{
		var windowPrefab = Resources.Load("Windows/AchievementAboutWindow", typeof(GameObject));

		// The window is parented under the shared GUI panel, then placed at z -6 and filled with
		// the clicked id.
		var aboutWindow = NGUITools.AddChild(WindowsController.Instance.GUIPanel, (GameObject)windowPrefab).GetComponent<AchievementAboutWindow>();
		aboutWindow.transform.localPosition = WindowStartPosition;

		aboutWindow.InitWindow(achievementId);
	}
}
