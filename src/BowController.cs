/*
 * Fires arrows from a bow. Shoot hides the arrowStumb renderer and has PrepareArrow take a pooled
 * arrow, place it at spawnPoint and aim it at the target point. It then detaches the arrow and
 * sets IsShooted, so ArrowBase.Update starts moving it. The arrow field holds only the arrow being
 * prepared and is cleared after each launch. If the TwoArrows upgrade was unlocked at Start, a
 * second arrow is prepared and the two are turned in opposite directions about the vertical axis.
 */
using System.Collections.Generic;
using Upgrades;
using UnityEngine;

/// <summary>
/// Arrow and bow controller class.
/// </summary>
public class BowController : MonoBehaviour
{
    private ArrowBase arrow;

    [SerializeField]
    private List<GameObject> Arrows = new List<GameObject>();
    public Transform spawnPoint;
    [SerializeField] private float degreesBetwennTwoArrows = 3f;
    public MeshRenderer arrowStumb;
    public AudioClip[] shootSounds;
    
    /// <summary>
    /// Is there two arrows.
    /// </summary>
    private bool twoArrows;

    /// <summary>
    /// Initialize the "BowController" component.
    /// </summary>
    private void Start()
    {
        // The unlock state is read only once here, so a later unlock takes effect only on the next
        // Start.
        UpgradeItem twoArrowsItem = UpgradesStorage.Instance.GetItem(UpgradeKey.TwoArrows);
        if (twoArrowsItem.IsUnlocked)
        {
            twoArrows = true;
        }
        else
        {
            twoArrows = false;
        }
    }

    /// <summary>
    /// To shoot the arrow.
    /// </summary>
    /// <param name="point">Coordinates of the target for the shoot</param>
    public void Shoot(Vector3 point)
    {
        arrowStumb.enabled = false;
        PrepareArrow(point);

        if (arrow != null)
        {
            audio.PlayOneShot(shootSounds[Random.Range(0, shootSounds.Length)]);
            arrow.transform.parent = null;
            if (twoArrows)
            {
                // With the default 3 degrees the first arrow turns by -3 and the second by +3, so
                // the pair is 6 degrees apart and centred on the aim.
                arrow.transform.localRotation *= Quaternion.Euler(0f, -degreesBetwennTwoArrows, 0f);
            }
            arrow.IsShooted = true;
            arrow = null;

            if (twoArrows)
            {
                PrepareArrow(point);
                arrow.transform.parent = null;
                arrow.transform.localRotation *= Quaternion.Euler(0f, degreesBetwennTwoArrows, 0f);
                arrow.IsShooted = true;
                arrow = null;
            }
        }
    }

    /// <summary>
    /// Prepare arrow before shoot.
    /// </summary>
    /// <param name="point">Coordinates of the target for the shoot</param>
    public void PrepareArrow(Vector3 point)
    {
        // A perk arrow comes first if one is rolled, then the lethal force arrow once that upgrade
        // has any level, otherwise the simple arrow. Each call rolls again, so the two arrows of a
        // pair can differ.
        PerkParameters skillArrow = PerkSkillController.Instance.GetPerkByChance();
        
        Transform arrowT;
   
        if (skillArrow != null)
        {
            arrowT = IWPoolManager.Instance.CreateObject(skillArrow.ArrowName);
        }
        else if (UpgradesStorage.Instance.GetItem(UpgradeKey.Lethalforce).CurrentLevel != 0)
        {
            arrowT = IWPoolManager.Instance.CreateObject("ArrowLethalForce");
        }
        else
        {
            arrowT = IWPoolManager.Instance.CreateObject("ArrowSimple");
        }

        arrow = arrowT.GetComponent<ArrowBase>();
        arrow.BaseInit();
        arrow.transform.position = spawnPoint.position;
        arrow.transform.forward = point - spawnPoint.position;
    }
}
