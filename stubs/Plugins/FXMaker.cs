/*
 * Stand-in for the two FX helpers the effects use: a curve animation of fixed length that calls
 * back when it ends, and a lenient text-to-number conversion.
 */
using UnityEngine;

public class NcCurveAnimation : MonoBehaviour
{
	public float m_fDurationTime = 1f;
	GameObject callBackObject;
	string callBackFunction;
	float elapsed;
	bool ended;

	public void SetCallBackEndAnimation(GameObject callBackObj, string nameFunction)
	{
		callBackObject = callBackObj;
		callBackFunction = nameFunction;
	}

	public void ResetAnimation()
	{
		elapsed = 0f;
		ended = false;
	}

	void Update()
	{
		if (ended) return;
		elapsed += Time.deltaTime;
		if (elapsed < m_fDurationTime) return;
		ended = true;
		if (callBackObject != null && !string.IsNullOrEmpty(callBackFunction))
			callBackObject.SendMessage(callBackFunction, SendMessageOptions.DontRequireReceiver);
	}
}

public class NgConvert
{
	/// <summary>The whole number in the text, or the default when it holds none.</summary>
	public static int ToInt(string value, int nDefaultValue)
	{
		int result;
		return int.TryParse(value == null ? null : value.Trim(), out result) ? result : nDefaultValue;
	}
}
