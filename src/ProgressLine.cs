/*
 * Slides a knob left as a progress value grows, and registers itself with Generator.Instance at
 * start.
 */
using UnityEngine;

public class ProgressLine : MonoBehaviour
{
  public Transform Knob;
  private float _value;

  public float Value
  {
    get { return _value; }
    set
    {
      if (value == float.PositiveInfinity) return;
      _value = value;
      if (Knob != null)
      {
        // Value 0 puts the knob at x -230, and value 1 puts it at x -650.
        Knob.localPosition = new Vector3(-230 - (420f * _value), -100, 0);
      }
    }
  }

  void Start()
  {
    Generator.Instance.Progress = this;
  }
}
