/*
 * Keeps a list of active impacts and, on each update, calls the OnCrushed hook when impacts press
 * from opposite sides. Velocity added through AddVelocity accumulates until the next UpdateEntity
 * resets it to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovableEntity : UpdatableEntity
{
    Vector2 nextVelocity;
    List<Impact> activeImpacts = new List<Impact>();

    public void AddVelocity(Vector2 velocity)
    {
        nextVelocity += velocity;
    }

    public override void UpdateEntity(float dt)
    {
        nextVelocity = Vector2.zero;
        ProcessImpacts();
    }

    void ProcessImpacts()
    {
        bool hl = false;
        bool hr = false;
        bool vb = false;
        bool vt = false;
        // Only from components of exactly -1 or 1 count. Left plus right crushes horizontally,
        // bottom plus top crushes vertically, and both can fire in one update.
        for (int i = 0; i < activeImpacts.Count; i++)
        {
            Impact impact = activeImpacts[i];
            if (impact.from.x == -1)
            {
                hl = true;
            }
            if (impact.from.x == 1)
            {
                hr = true;
            }
            if (impact.from.y == -1)
            {
                vb = true;
            }
            if (impact.from.y == 1)
            {
                vt = true;
            }
        }

        if (hl && hr)
        {
            OnCrushed(true);
        }
        if (vb && vt)
        {
            OnCrushed(false);
        }
    }

    /// <summary>
    /// Impacts stay until removed, so OnCrushed fires on every update while opposing impacts
    /// remain; RemoveImpact drops the same Impact instance.
    /// </summary>
    public void AddImpact(Impact impact)
    {
        activeImpacts.Add(impact);
    }

    public void RemoveImpact(Impact impact)
    {
        activeImpacts.Remove(impact);
    }

    public virtual void OnCrushed(bool horizontally)
    {
    }


}
