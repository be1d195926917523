/*
 * When disabled, hands its GameObject back to its DynamicPool through the nextThing setter.
 */
using UnityEngine;

public class PoolMember : MonoBehaviour
{
	public DynamicPool pool;

	void OnDisable()
	{
		pool.nextThing = gameObject;
	}
}
