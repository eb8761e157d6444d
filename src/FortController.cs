/*
 * Builds the fort's upgrade visuals from the upgrade storage when the scene starts.
 * GenerateFortObjects checks four upgrades, and each unlocked one gets a prefab from
 * GenerateObject. That prefab is then parented under this transform with its local position,
 * rotation and scale reset. The floor and defence objects are kept in fields so a later call can
 * destroy and replace them.
 */
using UnityEngine;
using Upgrades;

public class FortController : MonoBehaviour 
{
	public GameObject currentFloor;

	public GameObject currentDefence;
	
	void Start () 
	{
		// The tutorial is requested before the fort objects are built.
		TutorialManager.Instance.ShowTutorial("Tutorial_5");
		GenerateFortObjects();
	}

	public void GenerateFortObjects()
	{
		UpgradeItem lavaUpgradeItem = UpgradesStorage.Instance.GetItem(UpgradeKey.Lava);
		UpgradeItem moatUpgradeItem = UpgradesStorage.Instance.GetItem(UpgradeKey.Moat);
		UpgradeItem masonryUpgradeItem = UpgradesStorage.Instance.GetItem(UpgradeKey.Masonry);
		UpgradeItem minesUpgradeItem = UpgradesStorage.Instance.GetItem(UpgradeKey.Mines);


		// Lava takes precedence over moat: if both are unlocked, only the lava floor is built. If
		// neither is unlocked, the existing floor is kept.
		if (lavaUpgradeItem.IsUnlocked)
		{
			// The old floor is destroyed before its replacement is created, so repeated calls do
			// not stack floors.
			Destroy(currentFloor);
			currentFloor = GenerateObject(lavaUpgradeItem);
			ResetFloorState();
		}else if (moatUpgradeItem.IsUnlocked)
		{
			Destroy(currentFloor);
			currentFloor = GenerateObject(moatUpgradeItem);
			ResetFloorState();
		}

		if (masonryUpgradeItem.IsUnlocked)
		{
			Destroy(currentDefence);
			currentDefence = GenerateObject(masonryUpgradeItem);
			currentDefence.transform.parent = transform;
			currentDefence.transform.localPosition = Vector3.zero;
			currentDefence.transform.localRotation = Quaternion.identity;
			currentDefence.transform.localScale = Vector3.one;
		}

		if (minesUpgradeItem.IsUnlocked)
		{
			// The mines object is not stored in a field, so a later call creates another one
			// alongside it rather than replacing it.
			GameObject itm = GenerateObject(minesUpgradeItem);
			itm.transform.parent = transform;
			itm.transform.localPosition = Vector3.zero;
			itm.transform.localRotation = Quaternion.identity;
			itm.transform.localScale = Vector3.one;
		}
	}

	public void ResetFloorState()
	{
		// The null check lets the method be called when no floor has been assigned or created.
		if (currentFloor != null)
		{
			currentFloor.transform.parent = transform;
			currentFloor.transform.localPosition = Vector3.zero;
			currentFloor.transform.localRotation = Quaternion.identity;
			currentFloor.transform.localScale = Vector3.one;
		}
	}

	public GameObject GenerateObject(UpgradeItem item)
	{
		// The prefab path is built from the upgrade key, e.g. UpgradeKey.Lava loads
		// "GameScene/LavaPrefab". The object is spawned at the world origin, and callers then
		// re-parent it.
		GameObject sceneObject = (GameObject)Instantiate(Resources.Load("GameScene/"+item.key.ToString()+"Prefab", typeof(GameObject)),Vector3.zero,Quaternion.identity);

		return sceneObject;
	}
}
