/*
 * Damages a touching enemy by 1, but only a factory-type-1 enemy, while a jump target is set and
 * the jumper won't die.
 */
using UnityEngine;

public class clPlayerCollider : MonoBehaviour
{

	public clJumper jumper;
	
	void OnTriggerEnter(Collider other)
	{
						clEnemyBase ebScript = other.GetComponent<clEnemyBase> ();
		if (!jumper.willDie && ebScript && jumper.jumpTargetEnemy != -1 				&& ebScript.factoryType == 1) {
						ebScript.NotifyTakeDamage (1, 0);
				} 
	}
}
