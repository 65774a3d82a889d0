using System.Collections.Generic;
using UnityEngine;

public class ClothSpawnManager : MonoBehaviour
{
    public GameObject m_ClothPrefab;
    public Collider2D m_SpawnBox;
    public GameObject m_Player;

    public float m_SpawnInterval = 5.0f;         //Changes how often the cloth spawns
    public float m_RandomInterval = 2.0f;        //Adds random interval to the spawn timer
    public int m_ClothPerSpawn = 2;             //Changes how much cloth spawns at the same time
    public int m_ClothSpawnRandomCountAdd = 1;  //Changes floor to the random count when spawning cloths

    public float m_SpawnTimer;

    void Awake()
    {
        
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(m_Player != null){
            this.transform.position = m_Player.transform.position;
        }
        IncrementSpawnTimer();
    }

    public void IncrementSpawnTimer(){
        if(m_SpawnTimer > 0){
            m_SpawnTimer -= Time.deltaTime;
            return;
        }
        // Integer Random.Range excludes the max, so with the defaults the count is 2 + (-1..1),
        // i.e. 1 to 3 cloths.
        var _randomizedSpawnCount = m_ClothPerSpawn + Random.Range(-m_ClothSpawnRandomCountAdd, m_ClothSpawnRandomCountAdd + 1);
        SpawnClothInBox(_randomizedSpawnCount);
        // Float Random.Range includes both ends, so the next wait is 5 ± 2, i.e. 3 to 7 seconds.
        m_SpawnTimer = m_SpawnInterval - Random.Range(-m_RandomInterval, m_RandomInterval);
    }

    [ContextMenu("Spawn")]
    public void Spawn(){
        SpawnClothInBox(3);
    }

    public void SpawnClothInBox(int count){

        //This algo splits the spawnbox into 3 parts horizontally per cloth and spawns the cloth in one of those parts

    	int segment = 3;
    	int segmentCount = count * segment;
    	// The box width is split into three slots per cloth; a width of 12 with 2 cloths gives 6
    	// slots of 2 units.
    	float length = ((m_SpawnBox.bounds.extents.x * 2) / segmentCount);
    	List<Vector3> _randomPos = new List<Vector3>();
    	Vector3 _origin = m_SpawnBox.bounds.center - new Vector3(m_SpawnBox.bounds.extents.x, 0, 0);
    	for(int i = 0; i < segmentCount; i++){
			// x is the slot's left edge measured from the box's left side; y is anywhere in the
			// box height.
			_randomPos.Add(new Vector3(length * i, Random.Range(-m_SpawnBox.bounds.extents.y, m_SpawnBox.bounds.extents.y),0));
    	}
		for(int i = 0; i < count; i ++){
    		// Picks slot 1 or 2 of this cloth's three, never slot 0, so neighbouring cloths sit at
    		// least two slots apart.
    		var _selectedPos = _randomPos[Random.Range(i * segment + 1, i * segment + segment)];
    		SpawnCloth(_origin + _selectedPos);
    	}

    }

    public void SpawnCloth(Vector3 _pos){
		var _cloth = GameObject.Instantiate(m_ClothPrefab);
		_cloth.transform.position = _pos;
		// A random phase in 0..2π keeps cloths from one spawn from bobbing in step.
		_cloth.GetComponent<GrabbableCloth>().m_TimePassed = Random.Range(0, GrabbableCloth.m_MaxTime);
    }
}
