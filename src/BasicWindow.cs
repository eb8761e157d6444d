/*
 * Base popup window: Start places it at local z Depth with unit scale, and Close fires OnClose,
 * then destroys the object.
 */
using UnityEngine;

public class BasicWindow : MonoBehaviour {

	public float Depth;
	public bool IsTapClose;

	public System.Action OnClose;

	private void Start ()
	{
		this.transform.localPosition = new Vector3(0f,0f,Depth);
		this.transform.localScale = Vector3.one;
	}

	private void Update ()
	{
		if(!IsTapClose)
			return;

		// When IsTapClose is set, a left mouse release anywhere on screen closes it.
		if(Input.GetMouseButtonUp(0))
			Close();	
	}


	public virtual void Close()
	{
		if(OnClose != null)
			OnClose();

		GameObject.Destroy(this.gameObject);
	}
}
