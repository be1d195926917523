/*
 * One row per wheel damage stage: sprite, health threshold, joint anchor, collider radius and
 * hubcap flag, all read by TireBreaker.
 */
using UnityEngine;

public class TireGraphics : MonoBehaviour 
{
	[System.Serializable]
	public class Row
	{
		public Sprite sprite;
		public int damage;
		public Vector2 JointAnchor;
		public float colliderRadius;
		public bool releaseHubcap;
	}
	
	public Row[] WheelVariations = new Row[3];
}
