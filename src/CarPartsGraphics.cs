/*
 * Stores per-variation part data: sprite, damage, collider offset and radius; three rows by
 * default.
 */
using UnityEngine;

public class CarPartsGraphics : MonoBehaviour
{
    public Row[] PartVariations = new Row[3];

    [System.Serializable]
    public class Row
    {
        public Sprite sprite;
        public int damage;
        public Vector2 colliderOffset;
        public float colliderRadius;
    }
}
