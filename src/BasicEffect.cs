/*
 * When looping, each curve animation calls ResetAnimation on its own object when it ends; Remove
 * destroys the whole effect.
 */
using UnityEngine;

public class BasicEffect : MonoBehaviour
{
    public bool IsLoopped;
    public NcCurveAnimation[] Effects;

    private void Start()
    {
        if (IsLoopped)
        {
            foreach (var e in Effects)
            {
                e.SetCallBackEndAnimation(e.gameObject, "ResetAnimation");
            }
        }
    }

    public void Remove()
    {
        Destroy(gameObject);
    }
}
