/*
 * Keeps pre-instantiated, inactive copies of a few prefabs so callers can reuse them instead of
 * creating new ones. Awake publishes the instance as Pool.current. Start finds the object tagged
 * pool to parent copies under, copies the per-type inspector fields into four parallel lists, and
 * fills each pool. GetObject then hands out an inactive copy for an ObjectType, growing the pool
 * when allowed, so it relies on Start having run.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour
{
    public static Pool current;
    private Transform pool;

    /// <summary>
    /// The enum values index the parallel lists, so their order must match the order in which
    /// PopulateLists adds each type.
    /// </summary>
    public enum ObjectType
    {
        rocket,
        grenade,
        explosion_player,
        explosion_impact_default,
        sparks_hit
    }

    public GameObject rocket;
    public int rocket_amount;
    public bool rocket_grow;
    private List<GameObject> rocket_pool = new List<GameObject>();

    [Space(10)]
    public GameObject grenade;
    public int grenade_amount;
    public bool grenade_grow;
    private List<GameObject> grenade_pool = new List<GameObject>();

    [Space(50)]
    public GameObject explosion_player;
    public int explosion_player_amount;
    public bool explosion_player_grow;
    private List<GameObject> explosion_player_pool = new List<GameObject>();

    [Space(10)]
    public GameObject explosion_impact_default;
    public int explosion_impact_default_amount;
    public bool explosion_impact_default_grow;
    private List<GameObject> explosion_impact_default_pool = new List<GameObject>();

    [Space(10)]
    public GameObject sparks_hit;
    public int sparks_hit_amount;
    public bool sparks_hit_grow;
    private List<GameObject> sparks_hit_pool = new List<GameObject>();

    protected List<GameObject> objects = new List<GameObject>();
    protected List<int> amounts = new List<int>();
    protected List<bool> grows = new List<bool>();
    /// <summary>
    /// Element i of objects, amounts, grows and pools all describe the same type.
    /// </summary>
    protected List<List<GameObject>> pools = new List<List<GameObject>>();

    // Awake is called once before all Start
    protected void Awake()
    {
        current = this;
    }

    // Use this for initialization
    protected void Start()
    {
        GameObject poolTag = GameObject.FindGameObjectWithTag("pool");

        if (poolTag != null)
        {
            pool = poolTag.transform;
        }

        PopulateLists();
        PoolObjects();
    }

    protected void PopulateLists()
    {
        objects.Add(rocket);
        amounts.Add(rocket_amount);
        grows.Add(rocket_grow);
        pools.Add(rocket_pool);

        objects.Add(grenade);
        amounts.Add(grenade_amount);
        grows.Add(grenade_grow);
        pools.Add(grenade_pool);

        objects.Add(explosion_player);
        amounts.Add(explosion_player_amount);
        grows.Add(explosion_player_grow);
        pools.Add(explosion_player_pool);

        objects.Add(explosion_impact_default);
        amounts.Add(explosion_impact_default_amount);
        grows.Add(explosion_impact_default_grow);
        pools.Add(explosion_impact_default_pool);

        objects.Add(sparks_hit);
        amounts.Add(sparks_hit_amount);
        grows.Add(sparks_hit_grow);
        pools.Add(sparks_hit_pool);
    }

    protected void PoolObjects()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            for (int y = 0; y < amounts[i]; y++)
            {
                // A type with no prefab assigned gets an empty pool, whatever its amount.
                if (objects[i] != null)
                {
                    GameObject tempObj = Instantiate(objects[i]);
                    AddToPool(tempObj);
                    tempObj.SetActive(false);
                    pools[i].Add(tempObj);
                }
            }
        }
    }

    /// <summary>
    /// Copies stay at the scene root when no object tagged pool was found.
    /// </summary>
    protected void AddToPool(GameObject _go)
    {
        if (pool != null)
        {
            _go.transform.SetParent(pool);
        }
    }

    /// <summary>
    /// Returns the first copy that is inactive in the hierarchy without activating it, so the
    /// caller must activate it; two calls with no activation in between return the same object.
    /// Returns null when every copy is in use and the type may not grow.
    /// </summary>
    public GameObject GetObject(ObjectType type)
    {
        List<GameObject> tempPool = pools[(int)type];

        for (int i = 0; i < tempPool.Count; i++)
        {
            if (!tempPool[i].activeInHierarchy)
            {
                return tempPool[i];
            }
        }

        // no more hierarchy available, should the pool grow?
        if (grows[(int)type])
        {
            // A grown copy is added permanently, so the pool keeps its larger size for later
            // calls.
            GameObject tempObj = Instantiate(objects[(int)type]);
            AddToPool(tempObj);
            pools[(int)type].Add(tempObj);
            tempObj.SetActive(false);
            return tempObj;
        }

        return null;
    }
}
