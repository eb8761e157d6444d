/*
 * A float value with a base, a per-level growth factor and a cap. It is used for perk cost and
 * chance and for hero stats.
 */
using UnityEngine;

[System.Serializable]
public class ValueBase
{

	[SerializeField]
	public float val;
    public float basicValue;
    [SerializeField]
    public float basicIncrement;
    public float maxValue = 1f;

    public float Value
    {
        get
        {
            return val;
        }

        set
        {
            val = value;
        }
    }

    public float BasicValue
    {
        get
        {
            return basicValue;
        }

        set
        {
            basicValue = value;
        }
    }

    public virtual void Init()
    {
        val = basicValue;
    }

    public void Recalc(int level)
    {
        // Levels 0 and 1 give the base. Higher levels give base × increment^level, capped at
        // maxValue; for example, 10 × 1.5² = 22.5 at level 2.
        if (level > 1)
        {
            val = Mathf.Min(maxValue ,basicValue*Mathf.Pow(basicIncrement, level));
        }
        else
        {
            val = basicValue;
        }
    }
    
    public void SetMax()
    {
        val = maxValue;
    }


}
