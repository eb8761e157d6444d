/*
 * Declares an enemy type whose behaviour all comes from BasicEnemy.
 */
using UnityEngine;
public class Footman : BasicEnemy
{
}
