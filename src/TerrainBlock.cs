/*
 * Base class for terrain pieces, holding a width plus counters for points already handed out and
 * still left.
 */
using UnityEngine;

public abstract class TerrainBlock : MonoBehaviour 
{
	[HideInInspector]
	public int Width;
	
	public int CurrentCount { get; set; }

	public int CountLeft { get; set; }
}
