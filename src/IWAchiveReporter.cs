/*
 * Abstract component whose subclasses report points earned toward an achievement.
 */
using UnityEngine;

public abstract class IWAchiveReporter :MonoBehaviour
{
	public abstract void	ReportAchive(IWAchive achive, int points);

}
