/*
 * Pulls collectables on MagnetLayerMask toward this object. Update adds every CollectableObject
 * overlapping the MagnetRadius circle to the attracting list. FixedUpdate then moves each one at
 * up to MagnetStrength units per second until it is collected or inactive, and drops it from the
 * list after that.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectableMagnet : MonoBehaviour
{

    public LayerMask MagnetLayerMask;
    [Range(0f, 20f)]
    public float MagnetRadius = 1.5f;
    public float MagnetStrength = 20f;

    Collider2D[] _collectablesInMagnet;
    List<CollectableObject> _collectablesAttracting;
    List<CollectableObject> _collectablesGarbage;

    // Use this for initialization
    void Start () {
       _collectablesAttracting = new List<CollectableObject>();
       _collectablesGarbage = new List<CollectableObject>();
    }

    
    void FixedUpdate()
    {
        // Removal happens in a second pass because a List cannot be changed while foreach walks
        // it.
        _collectablesGarbage.Clear();

        foreach (var collectableObject in _collectablesAttracting)
        {
            if (collectableObject.gameObject.activeInHierarchy && !collectableObject.Collected)
            {
                // Example: a strength of 20 with a 0.02 s fixed step moves an object at most 0.4
                // units per step, without overshooting the magnet.
                collectableObject.transform.position = Vector2.MoveTowards(collectableObject.transform.position, transform.position, MagnetStrength * Time.fixedDeltaTime);
            }
            else
            {
                _collectablesGarbage.Add(collectableObject);
            }
        }

        foreach (var collectableGarbage in _collectablesGarbage)
        {
            _collectablesAttracting.Remove(collectableGarbage);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Pull() colliders in range
         _collectablesInMagnet = Physics2D.OverlapCircleAll(transform.position, MagnetRadius, MagnetLayerMask);

         foreach (var collider in _collectablesInMagnet)
         {
             var collectable = collider.gameObject.GetComponent<CollectableObject>();
             // Contains stops duplicates. Once added, an object stays in the list even outside the
             // radius until FixedUpdate drops it.
             if (!_collectablesAttracting.Contains(collectable))
             {
                 _collectablesAttracting.Add(collectable);
             }

         }
     }
}
