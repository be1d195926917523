/*
 * A pool of copies of one prefab that grows when it runs dry. Reading nextThing hands out a free
 * pooled object, or a new copy of the prefab when none is free, and activates it. The copies are
 * children of the pool and carry a PoolMember that points back at the pool; disabling a copy
 * (PoolMember.OnDisable) sets nextThing, which takes it back as free.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicPool : MonoBehaviour
{
    /// <summary>
    /// The object the pool makes copies of.
    /// </summary>
    public GameObject prefab;

    private List<GameObject> freeThings = new List<GameObject>();

    public GameObject nextThing
    {
        get
        {
            GameObject thing = null;

            while (thing == null && freeThings.Count > 0)
            {
                // Destroyed objects compare equal to null and objects someone activated again are
                // in use, so both are dropped from the free list.
                GameObject candidate = freeThings[freeThings.Count - 1];
                freeThings.RemoveAt(freeThings.Count - 1);

                if (candidate != null && !candidate.activeSelf)
                {
                    thing = candidate;
                }
            }

            if (thing == null)
            {
                thing = CreateThing();
            }

            thing.SetActive(true);

            return thing;
        }
        set
        {
            // PoolMember.OnDisable calls this every time its object is disabled
            if (value != null && !freeThings.Contains(value))
            {
                freeThings.Add(value);
            }
        }
    }

    private GameObject CreateThing()
    {
        GameObject thing = Instantiate(prefab) as GameObject;
        thing.transform.parent = transform;

        PoolMember member = thing.GetComponent<PoolMember>();
        if (member == null)
        {
            member = thing.AddComponent<PoolMember>();
        }
        member.pool = this;

        return thing;
    }
}
