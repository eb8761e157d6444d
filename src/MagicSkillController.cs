/*
 * Casts magic in two steps. ActivateMagic arms a spell by caching its upgrade item and parameters.
 * While armed, Update keeps a pooled target marker under the mouse, and the next left-button
 * release calls LaunchMagic, which casts at the marker, returns the marker to the pool and
 * disarms. UseMagic spawns the spell object, plays the group sound, deducts mana, notifies
 * OnUseMagic and refreshes the mana bar and all windows.
 */
using UnityEngine;

public class MagicSkillController : MonoBehaviour
{
    public delegate void UseMagicDelegate(Upgrades.UpgradeKey upgradeKey);

    public UseMagicDelegate OnUseMagic;

    public float cooldown;

    private Upgrades.UpgradeKey currentMagic;
    private Upgrades.UpgradeItem currentMagicItem;
    private MagicSkillParameters currentMagicParameters;
    public bool isMagicActivated = false;

    public AudioClip airMagicSound;
    public AudioClip fireMagicSound;
    public AudioClip universMagicSound;

    private static MagicSkillController instance = null;
    public static MagicSkillController Instance {
        get {
            // Creates a host GameObject when none is registered. Awake also registers, and
            // OnDestroy clears the slot so the next access creates a new one.
            if(instance == null) {
                GameObject go = new GameObject("MagicSkillController");
                instance = go.AddComponent<MagicSkillController>();
            }

            return instance;
        }
    }

    void Awake() {
        instance = this;
    }

    void OnDestroy() {
        instance = null;
    }

    public void ActivateMagic(Upgrades.UpgradeKey magicType) {
        isMagicActivated = true;
        this.currentMagic = magicType;
        this.currentMagicItem = Upgrades.UpgradesStorage.Instance.GetItem(magicType);
        this.currentMagicParameters = Upgrades.UpgradesStorage.Instance.GetMagicParameters(magicType);
    }

    public void UseMagic(Vector3 pos = default(Vector3)) {
        // Vector3.zero means no position, so the spell object is spawned without placing it.
        if(pos != Vector3.zero) {
            Transform t = IWPoolManager.Instance.CreateObject(currentMagicParameters.magicObjectName);
            t.position = pos;

            if(currentMagic == Upgrades.UpgradeKey.Wave ||
                currentMagic == Upgrades.UpgradeKey.Billow) {
                // Wave and Billow use z = -1 instead of the target's z. A hit at (3, 0.1, 7) ends
                // at (3, -0.9, -1) for them and at (3, -0.9, 7) for other spells.
                t.position = new Vector3(pos.x, pos.y, -1);                
            }

            // Every spell is set to height -0.9 whatever the hit's y was.
            t.position = new Vector3(t.position.x, -0.9f, t.position.z);
            t.localRotation = Quaternion.identity;

        }
        else {
            IWPoolManager.Instance.CreateObject(currentMagicParameters.magicObjectName);
        }

        // Fire, air and storm keys each share one clip; other keys play nothing.
        switch(currentMagic) {
            case Upgrades.UpgradeKey.Fireball:
                audio.PlayOneShot(fireMagicSound);
                break;
            case Upgrades.UpgradeKey.Meteorite:
                audio.PlayOneShot(fireMagicSound);
                break;
            case Upgrades.UpgradeKey.Inferno:
                audio.PlayOneShot(fireMagicSound);
                break;
            case Upgrades.UpgradeKey.Wave:
                audio.PlayOneShot(airMagicSound);
                break;
            case Upgrades.UpgradeKey.Tsunami:
                audio.PlayOneShot(airMagicSound);
                break;
            case Upgrades.UpgradeKey.Billow:
                audio.PlayOneShot(airMagicSound);
                break;
            case Upgrades.UpgradeKey.ThunderStorm:
                audio.PlayOneShot(universMagicSound);
                break;
            case Upgrades.UpgradeKey.FireStorm:
                audio.PlayOneShot(universMagicSound);
                break;
            case Upgrades.UpgradeKey.AcidStorm:
                audio.PlayOneShot(universMagicSound);
                break;
        }

        // The cost is indexed by current level: level 2 with costs {10, 15, 20} deducts 20.
        Hero.Instance.Stats.MP.Value -= currentMagicParameters.manaCost[currentMagicItem.CurrentLevel];

        if(OnUseMagic != null) {
            // Passes the cached item's key; MagicButton compares it with its selection to start
            // its cooldown.
            OnUseMagic.Invoke(currentMagicItem.key);
        }

        Hero.Instance.Mana.SetValue(Hero.Instance.Stats.MP.Value, Hero.Instance.Stats.MP.maxValue);
        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
    }

    Transform mark = null;
    void Update() {
        if(isMagicActivated) {
            if(mark == null) {
                // The marker is created once per arming and scaled by radius on x and z only.
                mark = IWPoolManager.Instance.CreateObject(currentMagicParameters.magicMarkName);
                mark.localScale = new Vector3(currentMagicParameters.radius, 1, currentMagicParameters.radius);
            }

            RaycastHit hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Only layer 16 within 200 units is hit. On a miss the marker stays where it last was.
            if(Physics.Raycast(ray, out hit, 200f, 1 << 16)) {
                // Lifted 0.1 above the hit point.
                mark.position = hit.point + new Vector3(0f, 0.1f, 0f);
            }
        }

        if(Input.GetMouseButtonUp(0)) {
            // Runs on every release, but LaunchMagic does nothing when no spell is armed.
            LaunchMagic();
        }
    }

    public void LaunchMagic() {
        if(isMagicActivated) {
            UseMagic(mark.position);

            // Returning and clearing the marker makes the next arming create a fresh one.
            IWPoolManager.Instance.ReturnObject(mark);
            mark = null;

            isMagicActivated = false;
        }
    }
}
