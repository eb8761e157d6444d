/*
 * Spawns a copy of Effect each time the right mouse button is pressed.
 */
using UnityEngine;

public class TestingEffect : MonoBehaviour
{
  public GameObject Effect;

  private void Update()
  {
    if (Input.GetMouseButtonDown(1))
      Instantiate(Effect);
  }
}
