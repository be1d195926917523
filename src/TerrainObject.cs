/*
 * Declares an empty component with no fields or behavior, usable only as a marker.
 */
using UnityEngine;

public class TerrainObject: MonoBehaviour
{

}
