/*
 * A ValueBase that also carries a level, saved in PlayerPrefs under its own key.
 */
using UnityEngine;

[System.Serializable]
public class HeroStatData : ValueBase
{
  [UnityEngine.SerializeField]
  private string prefsKey;
  [UnityEngine.SerializeField]
  private int level;

  public int Level
  {
    get
    {
      return this.level;
    }
    set
    {
      this.level = value;
    }
  }

  public override void Init()
  {
    base.Init();
    // Falls back to level 1 when nothing has been saved.
    this.level = PlayerPrefs.GetInt(this.prefsKey, 1);
  }

  public void Save()
  {
    PlayerPrefs.SetInt(this.prefsKey, this.level);
  }

}
