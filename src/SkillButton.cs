/*
 * Button for one perk. On start, a Default-type perk shows the Blocked sprite in every state, and
 * two helpers map a perk type to a display name and a description.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour {

	public UIImageButton Button;
	
	public string Used;
	public string NotUsed;
	public string Blocked;
	
	public PerkType Type;
	
	// Use this for initialization
	void Start ()
	{
		if (Type == PerkType.Default)
		{
			// Every state gets the same sprite, so hovering or pressing does not change the
			// blocked look.
			Button.normalSprite = Blocked;
			Button.pressedSprite = Blocked;
			Button.hoverSprite = Blocked;
			Button.target.spriteName = Blocked;
			// MarkAsChanged makes NGUI redraw the sprite with the new name.
			Button.target.MarkAsChanged();
		}
	}
	
	public void Click()
	{
	}
	
	private string PerkNameToText(PerkType _type)
	{
		switch(_type)
		{
			case PerkType.Default:
				return "Default";
		}
		
		// Every type other than Default maps to an empty string, and so does the description
		// helper below.
		return string.Empty;
	}
	
	private string PerkDescriptionToText(PerkType _type)
	{
		switch(_type)
		{
			case PerkType.Default:
				return "Skill is blocked, because it is under construction.";
		}
		
		return string.Empty;
	}
}
