using System.Collections.Generic;
using UnityEngine;

// delegate for after generation is complete
public delegate void GenerationCompleteCallback();

/// <summary>
/// Builds one level from a DifficultySetting: patches, then holes, then removes patches near holes,
/// then raises GenerationCompleteHandler.
/// </summary>
public class WorldGenerator : MonoBehaviour
{
    public GameObject patchPrefab;
    public GameObject holePrefab;
    public DifficultySetting currSetting;
    public bool generateOnStart = false;

    // Store the spawned patches and holes so we can cull
    [HideInInspector]
    public List<GameObject> _spawnPatchs = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> _spawnHoles = new List<GameObject>();

    // even after generation is complete
    public event GenerationCompleteCallback GenerationCompleteHandler;

    // Start is called before the first frame update
    void Start()
    {
        if (generateOnStart)
        {
            Generate(currSetting);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    // Triggers a generation 
    public void Generate(DifficultySetting setting)
    {
        Debug.Log("Generating World");
        // Order matters: culling compares every patch against the holes list, so holes must exist
        // before CullNearbyPatchesFromHoles runs.
        SpawnPatches(setting);
        SpawnHoles(setting);
        CullNearbyPatchesFromHoles(setting);

        // Check if there are any attached subscribers for generation complete
        if (GenerationCompleteHandler != null)
        {
            // Subscribers run after culling is called; culled patches are destroyed at the end of
            // the frame, so they may still be found in the scene here.
            GenerationCompleteHandler();
        }
    }

    // Spawns patches using poisson_disc_sampler
    void SpawnPatches(DifficultySetting setting)
    {
        int i = 0;
        Debug.Log("Spawning Patches");
        PoissonDiscSampler sampler = new PoissonDiscSampler(setting.worldWidth, setting.worldHeight, setting.patchRadiusFromEachOther);

        // Samples lie in 0..width by 0..height; subtracting half the size centres them on this
        // object, e.g. width 20 maps x 0..20 to -10..10.
        Vector2 halfBoundingBox = new Vector2(setting.worldWidth / 2, setting.worldHeight / 2);
        // Generate a list of patch spawn areas
        foreach (Vector2 sample in sampler.Samples())
        {
            GameObject instantiatedPatch = Instantiate(patchPrefab);
            instantiatedPatch.transform.position = transform.position + (Vector3)sample - (Vector3)halfBoundingBox;
            instantiatedPatch.name = "Patch " + i;
            i++;
            // Random rotation
            instantiatedPatch.transform.Rotate(0, 0, Random.Range(0, 360));
            // Parenting comes after positioning, so the world position set above is kept.
            instantiatedPatch.transform.parent = transform;
            _spawnPatchs.Add(instantiatedPatch);
        }
        Debug.Log("<color=green> " + _spawnPatchs.Count + " has been generated </color>");
    }

    // Spawns holes using poisson_disc_sampler
    void SpawnHoles(DifficultySetting setting)
    {
        Debug.Log("Spawning Holes");
        // Holes use their own spacing, separate from the patch spacing.
        PoissonDiscSampler sampler = new PoissonDiscSampler(setting.worldWidth, setting.worldHeight, setting.holeDistanceFromEachOther);

        Vector2 halfBoundingBox = new Vector2(setting.worldWidth / 2, setting.worldHeight / 2);
        // Generate a list of hole spawn areas

        int holesSpawned = 0;
        foreach (Vector2 sample in sampler.Samples())
        {
            GameObject instantiatedHole = Instantiate(holePrefab);
            instantiatedHole.transform.position = transform.position + (Vector3)sample - (Vector3)halfBoundingBox;

            // Scales the whole world position, including this object's own position, so the
            // scaling is exact only when the generator sits at the origin. Values above 1 push
            // holes outward, e.g. 1.2 moves a hole at x 5 to x 6.
            instantiatedHole.transform.position *= setting.holeBleedFromWorldBound;
            _spawnHoles.Add(instantiatedHole);
            // The hole count equals the number of entries in numHoles; if the sampler yields fewer
            // samples, fewer holes are made. An empty numHoles list still spawns one hole, since
            // the check runs after the first spawn.
            holesSpawned++;

            // Make sure we are not exceeding the holes allowed
            if (holesSpawned >= setting.numHoles.Count)
                break;
        }
    }

    // Removes patches that are too close to the holes
    void CullNearbyPatchesFromHoles(DifficultySetting setting)
    {
        Debug.Log("Culling Patches that are too near");
        // Destroy is deferred, so culled patches stay in _spawnPatchs as destroyed references; the
        // loop keeps testing them and may call Destroy more than once.
        foreach (GameObject patch in _spawnPatchs)
        {
            foreach (GameObject hole in _spawnHoles)
            {
                // Calculate distance between the two
                Vector2 distance = patch.transform.position - hole.transform.position;

                // Squared lengths avoid a square root; the difference is cast to Vector2, so z is
                // ignored.
                if (distance.sqrMagnitude < setting.patchFromHoleAllowance * setting.patchFromHoleAllowance)
                {
                    Debug.Log("<color=red> Culling hole that is too near </color>");
                    Destroy(patch);
                }
            }
        }
    }
}
