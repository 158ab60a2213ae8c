/*
 * Keeps reusable copies of prefabs in queues keyed by the prefab's instance ID, each pool parented
 * under a holder object named after the prefab. CreatePool fills a queue with inactive copies.
 * ReuseObject hands out the copy at the head if it is inactive, or else grows the pool by one, and
 * places the copy active at the given pose. DeletePool drops the queue and destroys the holder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    //implementando um singleton
    private static PoolManager _instance;

    //Dicionário para encontrar as filas no objeto
    Dictionary<int, Queue<ObjectInstance>> poolDictionary = new Dictionary<int, Queue<ObjectInstance>>();

    /// <summary>
    /// Found in the scene on first access and cached after that.
    /// </summary>
    public static PoolManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PoolManager>();
            }
            return _instance;
        }
    }

    public void CreatePool(GameObject prefab, int poolSize)
    {
        int poolKey = prefab.GetInstanceID();
        // A second call for the same prefab does nothing, even with a different size.
        if (!poolDictionary.ContainsKey(poolKey))
        {
            poolDictionary.Add(poolKey, new Queue<ObjectInstance>());

            GameObject poolHolder = new GameObject(prefab.name + " pool");
            poolHolder.transform.parent = transform;

            for (int i = 0; i < poolSize; i++)
            {
                ObjectInstance newObject = new ObjectInstance(Instantiate(prefab));
                poolDictionary[poolKey].Enqueue(newObject);
                newObject.SetParent(poolHolder.transform);
            }
        }
    }

    public ObjectInstance ReuseObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        int poolKey = prefab.GetInstanceID();
        // The holder is looked up by a name path built from this object's name and the prefab's
        // name, so CreatePool must have run for the prefab first.
        GameObject poolHolder = transform.Find("/" + this.transform.name + "/" + prefab.name + " pool").gameObject;

        if (poolDictionary.ContainsKey(poolKey))
        {
            // Only the head decides: a free head is moved to the back and returned, so copies
            // cycle in order; if the head is still in use a new copy is added, e.g. [A active, B
            // inactive] becomes [A, B, C].
            ObjectInstance objectInstance = poolDictionary[poolKey].Peek();
            //Verificar se a `pool` está desativado
            if (!objectInstance.gameObject.activeInHierarchy)
            {
                ObjectInstance objectToReuse = poolDictionary[poolKey].Dequeue();
                poolDictionary[poolKey].Enqueue(objectToReuse);
                objectToReuse.Reuse(position, rotation);
                return objectToReuse;
            }
            //Aumentando a pool
            else
            {
                ObjectInstance newObject = new ObjectInstance(Instantiate(prefab));
                poolDictionary[poolKey].Enqueue(newObject);
                newObject.SetParent(poolHolder.transform);
                newObject.Reuse(position, rotation);
                return newObject;
            }
        }

        return null;
    }

    public void DeletePool(GameObject prefab)
    {
        int poolKey = prefab.GetInstanceID();
        poolDictionary.Remove(poolKey);

        GameObject poolHolder = transform.Find("/" + this.transform.name + "/" + prefab.name + " pool").gameObject;
        // Destroying the holder also destroys copies still parented under it; copies moved
        // elsewhere with SetParent are not affected.
        Destroy(poolHolder);
    }

    public class ObjectInstance
    {
        public GameObject gameObject;
        Transform transform;

        /// <summary>
        /// Wraps a new copy and starts it inactive so that it counts as free.
        /// </summary>
        public ObjectInstance(GameObject objectInstance)
        {
            gameObject = objectInstance;
            transform = gameObject.transform;
            gameObject.SetActive(false);
        }

        public void Reuse(Vector3 position, Quaternion rotation)
        {
            transform.position = position;
            transform.rotation = rotation;
            gameObject.SetActive(true);
        }

        public void SetParent(Transform parent)
        {
            transform.SetParent(parent);
        }
    }
}
