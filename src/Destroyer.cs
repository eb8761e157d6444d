using UnityEngine;

public class Destroyer : MonoBehaviour {

	public float LifeTime = 5;

	// Update is called once per frame
	void Update () {
		LifeTime-= Time.deltaTime;
		if (LifeTime<=0)
		{
			Destroy(gameObject);
		}
	}
}
