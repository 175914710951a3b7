/*
 * For each notification name, keeps a list of observer components. Posting looks up the list and,
 * by reflection, calls on each observer the public or non-public method of that same name. That
 * method gets the clNotification when it takes exactly one parameter, and no argument otherwise. A
 * null or empty name, or a name with no list, posts nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Routes notifications by name. Posting calls each observer's method of that name, passing the
/// clNotification when the method takes one.
/// </summary>
public class clNotificationCenter
{
	private static Dictionary<string, List<Component>> pObservers = new Dictionary<string, List<Component>>();
	
	public static void AddObserver(Component aObserver, string aName)
	{
		List<Component> lList;
		if (!pObservers.TryGetValue(aName, out lList))
		{
			lList = new List<Component>();
			pObservers[aName] = lList;
		}
		// A component is listed at most once per name, so repeated AddObserver calls do not lead
		// to double calls.
		if (!lList.Contains(aObserver))
			lList.Add(aObserver);
	}
	
	public static void RemoveObserver(Component aObserver, string aName)
	{
		List<Component> lList;
		if (pObservers.TryGetValue(aName, out lList))
			lList.Remove(aObserver);
	}
	
	public static void PostNotification(Component aSender, string aName, Hashtable aData = null)
	{
		List<Component> lList;
		if (string.IsNullOrEmpty(aName) || !pObservers.TryGetValue(aName, out lList))
			return;
		
		clNotification lNotification = new clNotification(aSender, aName, aData);
		// Iterating over a copy lets observers add or remove themselves during a call, and lets
		// dead entries be removed from the list.
		foreach (Component lObserver in lList.ToArray())
		{
			// Observers destroyed with their scene without removing themselves are dropped.
			if (lObserver == null)
			{
				lList.Remove(lObserver);
				continue;
			}
			MethodInfo lMethod = lObserver.GetType().GetMethod(aName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (lMethod == null)
				continue;
			try
			{
				lMethod.Invoke(lObserver, lMethod.GetParameters().Length == 1 ? new object[] { lNotification } : null);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
