/*
 * Runs a ten-segment prize wheel window. Start sets up the slot visuals, decides whether a free
 * roll is due and fills the player stat labels. RollWheel pays for or records a roll, picks the
 * target segment and sets IsRolling. Update then animates the Segments rotation for CountToRolls
 * seconds, awards that slot's prize and refreshes the labels. FreeRoll and the PlayerPrefs key
 * FortuneDate link these steps: a free roll stores the current time, and the flag is cleared when
 * the spin ends.
 */
using UnityEngine;
using System;

public class FortuneWheel : BasicWindow
{
	[System.Serializable]
	public class WheelSlot
	{
		public enum ESlotType
		{
			COIN,
			DIAMOND,
			EXPIRIENCE
		}

		public UISprite Sprite;
		public UILabel Text;
		public ESlotType Type;
		public int Count;

		/// <summary>
		/// Chooses the icon from the prize type and shows Count in the label; a null Sprite or Text
		/// is skipped.
		/// </summary>
		public void Init()
		{
			if(Sprite != null)
			{
				switch(Type)
				{
				case ESlotType.COIN:
					Sprite.spriteName = "Coin";
					break;
				case ESlotType.DIAMOND:
					Sprite.spriteName = "Diamond";
					break;
				case ESlotType.EXPIRIENCE:
					Sprite.spriteName = "Star";
					break;
				}

				Sprite.MarkAsChanged();
			}

			if(Text != null)
			{
				Text.text = Count.ToString();
			}
		}
	}

	/// <summary>
	/// Spin length in seconds, and also the number of full turns added before the target segment.
	/// </summary>
	public int CountToRolls;
	private const int RollCost = 2;
	private bool IsRolling;
	private int Segment;
	private float DeltaTime;
	private Vector3 StartRotation;
	private int StartSegment;

	public GameObject Segments;
	public WheelSlot[] Slots;
	private bool FreeRoll;
	public UILabel RollButton;
	public GameObject Prize;
	public UISprite PrizeIcon;
	public UILabel PrizeText;
	public AudioClip[] fortuneSounds;

    public UILabel PlayerLevel;
    public UILabel PlayerProgress;

    public UILabel Diamonds;
    public UILabel Coins;

    public UISlider PlayerExpirience;

	
	private void Start ()
	{
		foreach (WheelSlot s in Slots) 
		{
			s.Init();
		}

		DateTime d;
		d = new DateTime();
		FreeRoll = false;
		// A free roll is due when no FortuneDate is stored or the stored time is at least two
		// hours old.
		if(PlayerPrefs.HasKey("FortuneDate"))
		{
			d = DateTime.Parse(PlayerPrefs.GetString("FortuneDate"));
			if(DateTime.Now.Subtract(d).TotalHours >= 2)
			{
			    Debug.Log("sgh");
				FreeRoll = true;
			}
		}
		else
		{
			FreeRoll = true;
		}

        Debug.Log(d.ToString());

		UpdateRollButton();
		Prize.SetActiveRecursively(false);
        PlayerExpirience.sliderValue = GlobalVariables.HeroExpiriens / GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
        PlayerProgress.text =    GlobalVariables.HeroExpiriens + "/" + GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
        PlayerLevel.text = "Level " + GlobalVariables.HeroLevel;

        Diamonds.text = GlobalVariables.Diamonds.ToString();
        Coins.text = GlobalVariables.Coins.ToString();
    }

    private void Update()
    {
    
        if (!IsRolling)
			return;
		
		DeltaTime += Time.deltaTime;
		// Interpolates Euler angles from StartRotation to CountToRolls full turns plus Segment*36
		// degrees; for example, CountToRolls 3 and Segment 4 end at 1224 degrees after 3 s.
		Segments.transform.rotation = Quaternion.Euler(Vector3.Lerp(StartRotation,new Vector3(0f, 0f, CountToRolls*360+Segment*36),DeltaTime/CountToRolls));
		
		if(DeltaTime >= CountToRolls)
		{
			audio.Stop();
			audio.PlayOneShot(fortuneSounds[UnityEngine.Random.Range(0, fortuneSounds.Length)]);
			IsRolling = false;
			Debug.Log("Выиграл слот "+Segment);

			Prize.SetActiveRecursively(true);
			// Slots is indexed by Segment, which runs 0..9, so it needs at least ten entries.
			PrizeIcon.spriteName = Slots[Segment].Sprite.spriteName;
			PrizeIcon.MarkAsChanged();
			PrizeText.text = Slots[Segment].Count.ToString();

			switch(Slots[Segment].Type)
			{
			case WheelSlot.ESlotType.COIN:
				GlobalVariables.Coins += Slots[Segment].Count;
				break;
			case WheelSlot.ESlotType.DIAMOND:
				GlobalVariables.Diamonds += Slots[Segment].Count;
				break;
			case WheelSlot.ESlotType.EXPIRIENCE:
				GlobalVariables.HeroExpiriens += Slots[Segment].Count;
				// Carries surplus experience across levels: 90 of 100 plus 30 gives 120, which
				// becomes 20 at the next level, repeating while the remainder still meets the next
				// requirement.
				while(GlobalVariables.HeroExpiriens >= GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel))
				{
					GlobalVariables.HeroExpiriens -= GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
					GlobalVariables.HeroLevel++;
				}
				break;
			}
		

			PlayerExpirience.sliderValue = GlobalVariables.HeroExpiriens / GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
			PlayerProgress.text = GlobalVariables.HeroExpiriens + "/" + GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
			PlayerLevel.text = "Level " + GlobalVariables.HeroLevel;
			
			Diamonds.text = GlobalVariables.Diamonds.ToString();
			Coins.text = GlobalVariables.Coins.ToString();
			
			FreeRoll = false;

			UpdateRollButton();
		}
	}

	private void UpdateRollButton()
	{
		RollButton.text = Locale.LocalizationDB.Instance.GetStringByKey(FreeRoll ? "freeRoll" : "paidRoll");
	}

	public void RollWheel()
	{
		if(IsRolling)
			return;

		if(FreeRoll)
		{
			// The time is recorded when the free roll starts, so the two-hour wait counts from
			// here.
			PlayerPrefs.SetString("FortuneDate",DateTime.Now.ToString());
			PlayerPrefs.Save();
		}
		else
		{
			// A paid roll costs RollCost diamonds; with too few, a window offering the shop opens
			// and no spin starts.
			if(GlobalVariables.Diamonds < RollCost)
			{
				ConfirmWindow window = ConfirmWindow.CreateInstance;
				window.InitConfirmWindow(Locale.LocalizationDB.Instance.GetStringByKey("messageNoDiamonds"));
				ConfirmWindow.YesEventDelegate YesEvent = delegate() { WindowsController.Instance.StartFadeTo(EGameState.SHOP); };
				window.YesEvent = YesEvent;
				return;
			}

			GlobalVariables.Diamonds -= RollCost;

			Diamonds.text = GlobalVariables.Diamonds.ToString();
		}

		audio.Play();
		Prize.SetActiveRecursively(false);
		IsRolling = true;
		DeltaTime = 0f;

		StartRotation = Segments.transform.eulerAngles;
		StartSegment = Segment;
		// Integer Random.Range(0,1000) yields 0..999, so the modulo gives 0..9, offset from the
		// previous stop.
		Segment = (StartSegment+UnityEngine.Random.Range(0,1000))%10;
	}

    public void BackToSkills()
    {
		// Ignored while spinning, because the prize is only granted when Update finishes the spin.
		if(IsRolling)
			return;

		WindowsController.Instance.StartFadeTo(EGameState.SKILLS);
    }
}
