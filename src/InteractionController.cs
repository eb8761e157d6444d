/*
 * Turns mouse input into aiming and repeated bow shots. A press that lands on the ground or GUI
 * layer starts a repeating Shoot call at the hero's fire rate. While the button is held, each
 * frame re-aims at the ground point under the cursor, and releasing cancels the repetition. The
 * shot count also decides when the second shooting tutorial appears.
 */
using UnityEngine;

public class InteractionController : MonoBehaviour 
{
    private int groundLayer;
    private int guiLayer;
    private bool isShooting = false;
    private bool isCanShoot = false;

    private Camera GUICamera;
    private Vector3 aimPoint;

    private float lastShotTime = -1;
	private int shootCount = 0;

    void Awake()
    {
        // Shifting the layer index gives the bit mask that Physics.Raycast expects.
        guiLayer = 1 << LayerMask.NameToLayer("NGUI");
        groundLayer = 1 << LayerMask.NameToLayer("Ground");
        GUICamera = WindowsController.Instance.GUICamera;
		shootCount = 0;
    }

    void Update() 
    {
        if(Input.GetMouseButtonDown(0))
        {
            // A press on an NGUI element within 100 units of the GUI camera is left to the
            // interface, unless shooting is already active.
            if(!isShooting && Physics.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition),100,guiLayer))
            {
                return;
            }
			
            RaycastHit hitInfo;

            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 1000, groundLayer)
                || Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 1000, guiLayer))
            {
                
                isShooting = true;
                isCanShoot = true;
                                
                TutorialManager.Instance.CompleteTutorial("Tutorial_5");

                // The first shot waits for any remaining fire delay. For example, with FireDelay
                // 0.5 and a last shot 0.2 s ago, the wait is 0.01 + 0.3 = 0.31 s; a long gap
                // clamps to 0.01 s. Clamp01 also caps the wait at 1.01 s.
                InvokeRepeating("Shoot", 0.01f + Mathf.Clamp01(Hero.Instance.Stats.FireDelay - Time.time + lastShotTime), Hero.Instance.Stats.FireDelay);
            }
        }

      
        if (Input.GetMouseButtonUp(0))
        {
            isShooting = false;
            isCanShoot = false;

            // CancelInvoke with no argument stops every pending Invoke on this component, which is
            // only Shoot here.
            CancelInvoke();
        }

        if (isShooting)
        {
            RaycastHit hitInfo;

            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 1000, groundLayer)) 
            {
                aimPoint = hitInfo.point;
                Hero.Instance.Aim(aimPoint);
                isCanShoot = true;
            }
            else
            {
                // Shoot keeps being invoked while the cursor is off the ground, but the flag makes
                // it skip firing.
                isCanShoot = false;
            }
        }

		// Tutorial_6 is requested once more than 5 shots have been counted. This applies outside
		// level 1, when CheckTutorialState reports true for Tutorial_5 and false for Tutorial_6.
		if (shootCount > 5 &&
		    LevelStatistics.ActiveLevel != 1 &&
		    TutorialManager.Instance.CheckTutorialState("Tutorial_5") && 
		    !TutorialManager.Instance.CheckTutorialState("Tutorial_6"))
		{
			TutorialManager.Instance.ShowTutorial("Tutorial_6");
		}
    }

    private void Shoot()
    {
        if (isCanShoot)
        {
            // The time is recorded only for shots actually fired, and the next press uses it to
            // compute its initial delay.
            lastShotTime = Time.time;
			shootCount++;

            Hero.Instance.GetComponent<Animation>().Blend("shoot", 20);
            Hero.Instance.Bow.Shoot(aimPoint);
        }                
    }
}
