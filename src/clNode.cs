/*
 * A ladder node numbered by clMaestro through localId and worldId. At Start it saves its local
 * position and, if still unset, fills the static maestro and jumper references that all nodes
 * share.
 */
using UnityEngine;

public class clNode : MonoBehaviour
{
	public int localId;
	public int worldId;
	public int currentState;
	
	public const int STATE_IDLE = 0;
	
	public static clMaestro maestro;
	public static clJumper jumper;
	
	private Vector3 defaultLocalPosition;
	
	private void Start()
	{
		this.defaultLocalPosition = this.transform.localPosition;
		
		if( maestro == null )
		{
			maestro = clGameRefs.pEngine.pScript.maestro;
		}
		
		if( jumper == null )
		{
			jumper = clGameRefs.pEngine.pScript.jumper;
		}
		
		this.currentState = STATE_IDLE;
	}
	
	
	public void Process()
	{
		switch( this.currentState )
		{
			case STATE_IDLE:
				
				
				
				break;
		}
	}
}
