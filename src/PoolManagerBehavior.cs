using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton that keeps inactive copies of each pooled prefab, hands them out placed and
/// active, and takes them back inactive.
/// </summary>
public class PoolManagerBehavior : MonoBehaviour
{
    [System.Serializable]
    public class Pool
    {
        public TypeOfPooledObject type;
        public GameObject prefab;
        public int amount;
    }

    //VARIABLES
    public Pool[] pools;

    private Dictionary<TypeOfPooledObject, List<GameObject>> pooledObjects = new Dictionary<TypeOfPooledObject, List<GameObject>>();

    private static PoolManagerBehavior _instance;

    //PROPERTIES
    public static PoolManagerBehavior instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PoolManagerBehavior>();
                DontDestroyOnLoad(_instance);
            }

            return _instance;
        }
    }

    //METHODS
    #region MONOBEHAVIOUR
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != instance)
            {
                Destroy(gameObject);
                return;
            }
        }

        // Fills every pool up front so play does not pay for Instantiate.
        foreach (Pool pool in pools)
        {
            pooledObjects[pool.type] = new List<GameObject>();
            for (int i = 0; i < pool.amount; i++)
            {
                AddPooledObject(pool);
            }
        }
    }
    #endregion

    #region POOLING
    private GameObject AddPooledObject(Pool pool)
    {
        GameObject newObject = Instantiate(pool.prefab);
        newObject.SetActive(false);
        pooledObjects[pool.type].Add(newObject);
        return newObject;
    }

    /// <summary>
    /// Places an inactive copy before activating it, so OnEnable reads the new placement; a new copy
    /// is made when none is left.
    /// </summary>
    public GameObject GetPooledObject(TypeOfPooledObject type, Vector3 position, Quaternion rotation)
    {
        GameObject pooledObject = pooledObjects[type].Find(o => !o.activeSelf);
        if (pooledObject == null)
        {
            pooledObject = AddPooledObject(System.Array.Find(pools, p => p.type == type));
        }

        pooledObject.transform.position = position;
        pooledObject.transform.rotation = rotation;
        pooledObject.SetActive(true);

        return pooledObject;
    }

    public void ReturnPooledObject(TypeOfPooledObject type, GameObject pooledObject)
    {
        pooledObject.SetActive(false);
    }

    //The type comes from the object's Enemyable
    public void ReturnPooledObject(GameObject pooledObject)
    {
        ReturnPooledObject(pooledObject.GetComponent<Enemyable>().enemyType, pooledObject);
    }
    #endregion
}
