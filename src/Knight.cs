/*
 * Knight adds nothing to BasicEnemy; all of its behaviour is inherited.
 */
using UnityEngine;

public class Knight : BasicEnemy 
{
}
