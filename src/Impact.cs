/*
 * One contact on a MovableEntity: the side it comes from and a time.
 */
using UnityEngine;

public class Impact
{
    public Vector2i from;
    public float time;
}
