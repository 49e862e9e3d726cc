/*
 * Spawn zone that fires projectiles from a pool every SpawnTime seconds at the right edge of the
 * screen while the hero is inside its collider. When the hero leaves, spawning stops and every
 * active projectile is deactivated.
 */
using UnityEngine;

public class ProjectileSpawner : MonoBehaviour
{
    public GameObject[] PoolObjects;
    public float ProjectileSpeed = 10f;

    public float SpawnTime = 1f;
    public int PoolCount = 10;

    private ObjectPool _pool;
    private float _nextSpawn;
    private float _maxHeight;

    private Collider2D _collider;

    private bool _allowSpawns;
    private Collider2D _hero;
	void Start ()
    {
        _nextSpawn = SpawnTime;
        _pool = new ObjectPool(PoolObjects, PoolCount);

        _collider = GetComponent<Collider2D>();
        _maxHeight = _collider.bounds.size.y;

        _allowSpawns = false;
    }

    void Update()
    {
        if (_allowSpawns)
        {
            // Spawning also stops once the zone's bounds stop overlapping the hero's, even without
            // an exit event.
            if (!_collider.bounds.Intersects(_hero.bounds))
            {
                _allowSpawns = false;
            }

            _nextSpawn -= Time.deltaTime;
            if (_nextSpawn<0)
            {
                SpawnProjectile();
                _nextSpawn = SpawnTime;
            }
        }

        // This runs every frame, so projectiles are cleared as soon as spawning is off.
        foreach (GameObject obj in _pool.GetPooledObjects())
        {
            if (obj.activeInHierarchy && !_allowSpawns)
            {
                obj.SetActive(false);
            }
        }
    }

    private void SpawnProjectile()
    {
        GameObject newobj = _pool.GetPooledObject();
        newobj.GetComponent<ProjectileObject>().Speed = ProjectileSpeed;

        // Height comes from a randomly chosen child of the spawner; x is replaced by the camera's
        // right edge at viewport x = 1.
        int childnum = Random.Range(0, transform.childCount);
        Vector3 spawnPos = transform.GetChild(childnum).position;

        spawnPos.x = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
        
        newobj.transform.position = spawnPos;
        newobj.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag=="Hero")
        {
            // Entering restarts the countdown, so the first shot comes a full SpawnTime after
            // entry.
            _nextSpawn = SpawnTime;
            _allowSpawns = true;
            _hero = collider;
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Hero")
        {
            _allowSpawns = false;
            _hero = null;
        }
    }
}
