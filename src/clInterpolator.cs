using UnityEngine;

/// <summary>
/// A value that runs from its begin to its end over a duration once started.
/// </summary>
public class clInterpolator
{
	private float pDuration;
	private float pBegin;
	private float pEnd;
	private bool pLoop;
	private float pStartTime;
	private bool pRunning;
	
	public clInterpolator(float aDuration, float aBegin, float aEnd, bool aLoop)
	{
		pDuration = aDuration;
		pBegin = aBegin;
		pEnd = aEnd;
		pLoop = aLoop;
	}
	
	public void start()
	{
		pStartTime = Time.time;
		pRunning = true;
	}
}
