/*
 * Forwards the points as an achievement increment to PlayGameServices, keyed by the achievement's
 * remote id stored under gp.
 */
using UnityEngine;

public class IWGooglePSReporter : IWAchiveReporter
{
	#region implemented abstract members of IWAchiveReporter
	public override void ReportAchive (IWAchive achive, int points)
	{
		PlayGameServices.incrementAchievement(achive.RemoteId["gp"],points);
	}
	#endregion
	

}
