/*
 * Its one method returns an IEnumerator, so implementations can run as Unity coroutines.
 */
using System.Collections;
using System.Collections.Generic;

public interface IUnitCanChangeVerticalPosition
{
    IEnumerator ChangeVerticalPosition(BasicEnemy enemy);
}
