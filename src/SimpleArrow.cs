using UnityEngine;

/// <summary>
/// Simple arrow with the base damage from the opponent
/// </summary>
public class SimpleArrow : ArrowBase 
{
}
