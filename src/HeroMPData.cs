/*
 * Regenerates mana as a coroutine. Each tick adds one point up to maxValue, pushes the value to
 * the hero's mana display and asks the UI to refresh. It then waits the current ManaRegen upgrade
 * value in seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class HeroMPData : ValueBase
{
    private Upgrades.UpgradeItem manaUpgrade;

    public IEnumerator RegenerateMana()
    {
        manaUpgrade = Upgrades.UpgradesStorage.Instance.GetItem(Upgrades.UpgradeKey.ManaRegen);

        yield return 0;
        while (true)
        {
            if (Value < maxValue)
            {
                Value += 1;
                if (maxValue < Value)
                    Value = maxValue;

                Hero.Instance.Mana.SetValue(Value, maxValue);
                WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
            }
            yield return new WaitForSeconds(manaUpgrade.upgradesValues[manaUpgrade.CurrentLevel]);            
        }
    }
}
