/*
 * NGUI bar that shows a value against a maximum. It can follow a world position by mapping from
 * the main camera into GUI-camera space, and it can fade its back and front widgets.
 */
using UnityEngine;

public class LifeBar : MonoBehaviour {

    public Camera GUICamera;
    public Camera MainCamera;
    public UISlider Slider;
	
	public UILabel Label;
	
	public UIWidget Back;
	public UIWidget Front;
	
	public bool IsMovable = true;
	public bool IsAlpha = true;
	
	public void SetValue(float _value, float maxValue)
	{
		// maxValue must be nonzero; the slider takes the fraction, e.g. 30 of 120 gives 0.25.
		Slider.sliderValue = _value / maxValue;
		
		if (Label != null)
		{
			// F0 rounds to whole numbers, so 37.6 of 100 shows as "38/100".
			Label.text = _value.ToString("F0") + "/" + maxValue.ToString("F0");
		}
	}
	
	public void UpdatePosition(Vector3 Position)
	{
		if (!IsMovable)
			return;
		
		Position = MainCamera.WorldToViewportPoint(Position);
		
		// The viewport point is reused as the GUI camera's viewport point, and z is zeroed to keep
		// the bar on the GUI plane.
		Position = GUICamera.ViewportToWorldPoint(Position);
		Position.z = 0;
		transform.position = Position;
	}
	
	public void UpdateAlpha(float _value)
	{
		if (!IsAlpha)
			return;
		
		Back.color = new Color(1.0f, 1.0f, 1.0f, _value);
		Front.color = new Color(1.0f, 1.0f, 1.0f, _value);
	}
}
