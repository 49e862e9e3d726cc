/*
 * Pool of pre-instantiated, inactive copies of several prefabs. An inactive object counts as free,
 * and callers take one with GetPooledObject and activate it themselves.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool
{
    private Transform _parent;
    private int _pooledQuantity;
    private GameObject[] _targetObjects;
    private List<GameObject> _pooledObjects;

    public ObjectPool (GameObject[] pooledObjects, int pooledQuantity, Transform parent=null)
    {
        _targetObjects = pooledObjects;
        _pooledQuantity = pooledQuantity;

        _parent = parent;
        _pooledObjects = new List<GameObject>();

        addPoolObjects();
    }

    private void addPoolObjects()
    {
        foreach (GameObject obj in _targetObjects)
        {
            // Each prefab gets pooledQuantity copies: 2 prefabs and 10 copies give 20 objects per
            // batch.
            for (var i = 0; i < _pooledQuantity; i++)
            {
                createNewObject(obj);
            }
        }

        // A Fisher–Yates shuffle of the whole list, so free objects come out in random prefab
        // order.
        for (var i = 0; i < _pooledObjects.Count; i++)
        {
            GameObject temp = _pooledObjects[i];
            int randomIndex = UnityEngine.Random.Range(i, _pooledObjects.Count);
            _pooledObjects[i] = _pooledObjects[randomIndex];
            _pooledObjects[randomIndex] = temp;
        }
    }

    private GameObject createNewObject (GameObject obj)
    {
        GameObject newobj = GameObject.Instantiate(obj);        
        newobj.SetActive(false);
        newobj.transform.parent = _parent;
        _pooledObjects.Add(newobj);

        return newobj;
    }

    public GameObject GetPooledObject ()
    {
        for (var i = 0; i < _pooledObjects.Count; i++)
        {
            if (!_pooledObjects[i].activeInHierarchy)
            {
                return _pooledObjects[i];
            }
        }

        // When all objects are in use, the pool grows by another full batch and searches again.
        addPoolObjects();
        return GetPooledObject();
    }

    public List<GameObject> GetPooledObjects()
    {
        return this._pooledObjects;
    }
}
