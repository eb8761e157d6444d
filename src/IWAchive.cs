/*
 * Holds one achievement's point progress, its goal, a done flag and a map of remote ids. The flag
 * is never set from the points by this code.
 */
using UnityEngine;
using System.Collections.Generic;


public class IWAchive {
	string achiveID ;
	public int currentPoints ;
	int targetPoints ;
	public bool isAchived ;
	Dictionary <string, string> remoteID;
	public int CurrentPoints {
		get {return currentPoints;}
		set {currentPoints = value;}
	}
	
	public int TargetPoints{get{return targetPoints;}set{targetPoints = value;}}
	public bool IsAchived{get{return isAchived;}set{isAchived = value;}}
	public string AchiveId{get{return achiveID;}set{achiveID= value;}}
	public Dictionary <string, string> RemoteId{get{return remoteID;}set{remoteID = value;}}
	public float PercentComplete{
		// Gives a fraction rather than a percent: 25 of 100 points gives 0.25. The value is not
		// clamped, so going past the target gives more than 1. A target of 0 divides by zero in
		// float and gives infinity or NaN.
		get{return (float)currentPoints/(float)targetPoints;}
	}	
}
