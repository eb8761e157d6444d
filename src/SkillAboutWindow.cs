/*
 * Detail window for one upgrade. InitWindow stores the key and calls UpdateWindow, which chooses
 * the unlock, upgrade and activate buttons, fills price and level values, and picks coin or
 * diamond by item type. UpgradeSkill charges the current level's cost, unlocks the item and, for
 * perks, selects it on first purchase, then raises the level. Lack of funds opens a ConfirmWindow
 * that leads to the shop, and state changes are followed by an UpdateWindow broadcast.
 */
using System;
using Locale;
using UnityEngine;

public class SkillAboutWindow : MonoBehaviour
{
    /// <summary>
    /// Кнопки в окне: открыть, улучшить и активировать скилл.
    /// Настраивается в юнити редакторе
    /// </summary>


    public UIButtonMessage unlockButton;    // Кнопка "разблокировать"
    public UIButtonMessage upgradeButton;
    public UIButtonMessage activateButton;

    /// <summary>
    /// Поля с информацией о скилле
    /// Для того чтобы заполнить нужно выбрать данное поле в юнити редакторе и назначить его нужному объекту
    /// </summary>
    public UISprite skillIcon;              // Иконка скилла/перка
    public UILabel skillNameLabel;          // Поле лейбла
    public UILabel skillDescriptionLabel;   // Описание эффекта который дает скилл/перк
    public UILabel skillPrice;              // Цена для открытия скила
    public UILabel currentLevelLabel;       // Текущий уровень улучшения
    public UILabel nextLevelLabel;          // Следующий уровень улучшения
    public UISprite currencyIcon;
    public UILabel nextLevelNameLabel;

    /// <summary>
    /// Set only by InitWindow, and every other method reads the item through it, so InitWindow must
    /// run first.
    /// </summary>
    private Upgrades.UpgradeKey currentSkillKey;
    /// <summary>
    /// Обновить информацию в окне "Информация о скилле"
    /// </summary>
    /// <param name="skillKey"></param>
    public void InitWindow(Upgrades.UpgradeKey skillKey)
    {
        currentSkillKey = skillKey;
        UpdateWindow();
		TutorialManager.Instance.ShowTutorial("Tutorial_3");	
    }

    public void UpdateWindow() {
        Upgrades.UpgradeItem skill = Upgrades.UpgradesStorage.Instance.GetItem(currentSkillKey);

        // Проверяем находится ли скилл на максимальном уровне 
        // Если да то скрываем кнопки улучшения и разблакировки
        if(skill.CurrentLevel >= (skill.upgradesValues.Length - 1))
        {
            // Maximum level is the last index of upgradesValues: with 4 values, level 3 hides
            // unlock and upgrade.
            unlockButton.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(false);

            // At maximum level, only a perk whose SelectionState is 0 can show Activate, and
            // ProtectedHull never does.
            if (skill.type==Upgrades.UpgradeType.PERK)
            {
                if (skill.SelectionState==0)
                {
                    if (skill.key==Upgrades.UpgradeKey.ProtectedHull)
                    {
                        activateButton.gameObject.SetActive(false);
                    } else {
                        activateButton.gameObject.SetActive(true);                                               
                    }                                       
                }else{
                    activateButton.gameObject.SetActive(false);
                }                

            
            }else{
                activateButton.gameObject.SetActive(false);
            }


            skillPrice.gameObject.SetActive(false);
            // At maximum level only the current value is shown; price, currency and next value are
            // hidden.
            currentLevelLabel.text = skill.upgradesValues[skill.CurrentLevel].ToString();
            currencyIcon.gameObject.SetActive(false);
            nextLevelNameLabel.gameObject.SetActive(false);
            nextLevelLabel.gameObject.SetActive(false);
        } else
        {
            // Проверяем, может ли скилл быть разблокирован или не может. В зависимости от этого
            // скрываем одну из кнопок: открыть или улучшить
            if (skill.CheckCanBeUnlock())
            {
                // When CheckCanBeUnlock fails, neither unlock nor upgrade is shown, and Activate
                // keeps its previous visibility.
                if (!skill.IsUnlocked)
                {
                    unlockButton.gameObject.SetActive(true);
                    upgradeButton.gameObject.SetActive(false);
                } else
                {
                    // For an unlocked perk, Activate replaces Upgrade while SelectionState is 0.
                    // ProtectedHull overrides this and always shows Upgrade.
                    if(skill.type==Upgrades.UpgradeType.PERK){
                        if (skill.SelectionState==0)
                        {
                            activateButton.gameObject.SetActive(true);
                            upgradeButton.gameObject.SetActive(false);
                        } else {
                            activateButton.gameObject.SetActive(false);
                            upgradeButton.gameObject.SetActive(true);
                        }
                        if (skill.key==Upgrades.UpgradeKey.ProtectedHull)
                        {
                            activateButton.gameObject.SetActive(false);
                            upgradeButton.gameObject.SetActive(true);
                        }


                    }else{
                        activateButton.gameObject.SetActive(false);
                        upgradeButton.gameObject.SetActive(true);
                    }
                    unlockButton.gameObject.SetActive(false);
                }
            } else
            {
                unlockButton.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(false);
            }

            // Обновляем информацию в окне
            int skillCost = Mathf.RoundToInt(skill.upgradesCost[skill.CurrentLevel]);
            // The cost is the current level's entry, rounded: 120.4 shows 120.
            skillPrice.text = skillCost.ToString();
            currentLevelLabel.text = skill.upgradesValues[skill.CurrentLevel].ToString();
            currencyIcon.gameObject.SetActive(true);
            if (skill.type == Upgrades.UpgradeType.PERK)
            {
                SetCurrency(Currency.DIAMOND);                
            }
            else
            {
                SetCurrency(Currency.COIN);
            }
            nextLevelNameLabel.gameObject.SetActive(true);
            // Reading CurrentLevel + 1 is in range because this branch runs only below the last
            // index.
            nextLevelLabel.text = skill.upgradesValues[skill.CurrentLevel + 1].ToString();
        }

        skillIcon.spriteName = currentSkillKey.ToString().ToLower();
        skillIcon.MarkAsChanged();
        // The item's name and description are localization keys.
        skillNameLabel.text = LocalizationDB.Instance.GetStringByKey(skill.name);
        skillDescriptionLabel.text = LocalizationDB.Instance.GetStringByKey(skill.description);
    }

    /// <summary>
    /// Other currency values leave the sprite unchanged but still mark it as changed.
    /// </summary>
    public void SetCurrency(Currency currency)
    {
        switch (currency)
        {
            case Currency.COIN:
                currencyIcon.spriteName = "Money";
                break;
            case Currency.DIAMOND:
                currencyIcon.spriteName = "Brilliant";
                break;
        }
        currencyIcon.MarkAsChanged();
    }

    /// <summary>
    /// Улучшаем скилл
    /// </summary>
    public void UpgradeSkill()
    {
        // The tutorial step is completed on any attempt, even when funds are short.
        TutorialManager.Instance.CompleteTutorial("Tutorial_3");

        Upgrades.UpgradeItem skill = Upgrades.UpgradesStorage.Instance.GetItem(currentSkillKey);

        // Находим стоимость улучшения
        int skillCost = Mathf.RoundToInt(skill.upgradesCost[skill.CurrentLevel]);

        // Проверяем хватает ли средств на улучшение.
        // Если хватает, то отнимаем
        if (skill.type == Upgrades.UpgradeType.PERK)
        {
            // Perks are paid in diamonds and everything else in coins. The cost is the entry for
            // the level being left: from level 2 the price is upgradesCost[2], and the level then
            // becomes 3.
            if (skillCost <= GlobalVariables.Diamonds)
            {
                GlobalVariables.Diamonds -= skillCost;

                // Если skill был неактивен то активируем
                if (!skill.IsUnlocked)
                {
                    // The first purchase also unlocks the item, and a perk is selected through
                    // ActivateSkill before its level rises.
                    skill.IsUnlocked = true;
                    if (skill.type == Upgrades.UpgradeType.PERK)
                    {
                        ActivateSkill();
                    }
                }

                skill.CurrentLevel++;
                FlurryAndroid.logEvent ("UpgradeItem_" + skill.type);
            } else
            {
                // Yes closes this window and fades to the shop; No only dismisses the dialog.
                ConfirmWindow cw = ConfirmWindow.CreateInstance;
                cw.InitConfirmWindow(LocalizationDB.Instance.GetStringByKey("messageNoDiamonds"));
                cw.YesEvent += delegate()
                                   {
                                       CloseWindow();
                                       WindowsController.Instance.StartFadeTo(EGameState.SHOP);
                                   };
            }
        }
        else
        {
                        
            if (skillCost <= GlobalVariables.Coins)
            {
                GlobalVariables.Coins -= skillCost;

                // Если skill был неактивен то активируем
                if (!skill.IsUnlocked)
                {
                    skill.IsUnlocked = true;
                    if (skill.type == Upgrades.UpgradeType.PERK)
                    {
                        ActivateSkill();
                    }
                }

                skill.CurrentLevel++;
                FlurryAndroid.logEvent ("UpgradeItem_" + skill.type);
            } else
            {
                ConfirmWindow cw = ConfirmWindow.CreateInstance;
                cw.InitConfirmWindow(LocalizationDB.Instance.GetStringByKey("messageNoCoins"));
                cw.YesEvent += delegate()
                                   {
                                       CloseWindow();
                                       WindowsController.Instance.StartFadeTo(EGameState.SHOP);
                                   };
            }
        }
        
        // The broadcast runs whether or not payment succeeded, and this window's own UpdateWindow
        // receives it too.
        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
    }
       

    
    /// <summary>
    /// Открываем skill
    /// </summary>
    public void UnlockSkill()
    {
        Upgrades.UpgradeItem skill = Upgrades.UpgradesStorage.Instance.GetItem(currentSkillKey);
        // Unlocking is the same paid upgrade gated by CheckCanBeUnlock; on failure nothing is
        // charged or broadcast.
        if (!skill.CheckCanBeUnlock())
        {
            return;
        } 

        UpgradeSkill();

        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);

        // Logged only if the item ended up unlocked, so a failed payment on a locked item logs
        // nothing.
        if (skill.IsUnlocked)
        {
            FlurryAndroid.logEvent ("UnlockItem_" + skill.type);
        }
    }

    /// <summary>
    /// Активируем skill
    /// </summary>
    public void ActivateSkill()
    {
        Upgrades.UpgradeItem skill = Upgrades.UpgradesStorage.Instance.GetItem(currentSkillKey);
        // Uses the stored key, so it works both from the Activate button and from UpgradeSkill.
        skill.SelectionState = Upgrades.EItemSelectionState.SELECTED;
        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Закрыть окно "Информация о скилле"
    /// </summary>
    public void CloseWindow()
    {
        // Shows the next tutorial step and refreshes other windows before this one is destroyed.
        TutorialManager.Instance.ShowTutorial("Tutorial_4");
        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
        Destroy(gameObject);
    }
}
