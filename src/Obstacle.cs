using UnityEngine;

/// <summary>
/// What a flying obstacle is made of: FlyingObstaclesDispenser fills every field from one of its
/// rows and hands it to FlyingObstacle.EnableObject.
/// </summary>
public struct Obstacle
{
    public Vector2 position;

    public float mass;
    public float linearDrag;
    public float angularDrag;
    public float gravity;

    public bool roundObject;
    public float colliderRadius;

    public bool squareObject;
    public float sideLength;

    public float bounciness;

    public bool breakable;

    public FMODAsset sound;

    public Vector2 scale;
}
