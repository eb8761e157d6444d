/*
 * HUD panel that gives the hero its mana bar, shows the mana-restore button only while mana is
 * below maximum, and handles buying a full mana refill for one diamond.
 */
using UnityEngine;

public class LifePanel : MonoBehaviour
{
    public static LifePanel Instance;
	public UIImageButton MannaPlus;
    public LifeBar Mana;
    public LifeBar Life;
    

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // This runs in Start, so Hero.Instance, which is set in Hero.Awake, already exists when
        // the panel assigns the bar.
        Hero.Instance.Mana = Mana;
    }
    
    // Update is called once per frame
    public void Update()
    {
		// The active state is checked first, so the button is toggled only when its visibility has
		// to change.
		if (Hero.Instance.Stats.MP.Value < Hero.Instance.Stats.MP.maxValue)
		{
			if (!MannaPlus.gameObject.active)
            	MannaPlus.gameObject.SetActiveRecursively(true);
		}
		else
		{
			if (MannaPlus.gameObject.active)
            	MannaPlus.gameObject.SetActiveRecursively(false);
		}
    }
	
	public void RestoreMana()
	{
		// With no diamonds the purchase is refused and mana is unchanged.
		if (GlobalVariables.Diamonds == 0)
			return;
		
		GlobalVariables.Diamonds--;
        Hero.Instance.Stats.MP.Value = Hero.Instance.Stats.MP.maxValue;
        Hero.Instance.Mana.SetValue(Hero.Instance.Stats.MP.Value, Hero.Instance.Stats.MP.maxValue);
		
		// Any window under the UI root that handles UpdateWindow can refresh its diamond display;
		// others are skipped without error.
		WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);

		IWAchivementManager.Instance.UpdateAchive("achive_greatmage", 1);
	}
}
