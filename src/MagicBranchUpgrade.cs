/*
 * One purchasable spell upgrade. CheckAvailability unlocks it once the branch level reaches
 * levelToUnlock, and Learn spends coins to mark it learned.
 */
using UnityEngine;

[System.Serializable]
public class MagicBranchUpgrade
{
    [SerializeField]
    private string name;

	[SerializeField]
    private bool available;

	[SerializeField]
    private bool isLearned;

	[SerializeField]
	private int levelToUnlock = 1;

    public int cost;
    public int ManaCost;

    [SerializeField]
    private GameObject magicGO;
    

    public bool Available
    {
        get { return available; }
    }

    public bool IsLearned
    {
        get { return isLearned; }
    }

    public GameObject MagicGO
    {
        get { return magicGO; }
    }

    public string Name
    {
        get { return name; }
    }

    public void Learn()
    {
        // All three conditions must hold: with too few coins nothing changes, and a learned
        // upgrade is never charged twice.
        if (available && !isLearned && GlobalVariables.Coins >= cost)
        {
            GlobalVariables.Coins -= cost;
            isLearned = true;
        }
    }

    public void CheckAvailability(int cLevel)
    {
        // Availability is only ever set, never cleared, so a later call with a lower level does
        // not lock it again.
        if (cLevel >= levelToUnlock)
        {
            available = true;
        }
    }
}
