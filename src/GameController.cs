/*
 * Runs a level: applies the menu's difficulty, builds the world, places the player, and ends the
 * level on running out of thread, leaving the world bounds or filling every hole, raising a static
 * event for each. Holes take target colours in order from a queue of the setting's colours, while
 * loose cloth picks from those colours at random.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class GameController:MonoBehaviour{
public WorldGenerator worldGenerator;
public ThreadController threadController;
public GameObject player;
public DifficultySetting setting;
private List<ClothType> presentColors;//When mouse cannot determine the color of the cloth
public List<GameObject> activeHoles = new List<GameObject>();

private Bounds worldBounds;
private CircleCollider2D playerCollider2D;
private bool outOfBounds;
private int currNumThread;

[Header("SFX")]
public AudioSource m_AudioPlayer;
public AudioSource m_MusicPlayer;
public AudioClip m_MusicClip;

public AudioClip m_LoseSound;
public AudioClip m_WinSound;

private void Awake() {
    // A difficulty picked in the main menu survives the scene load in static fields and replaces
    // the inspector value here, before Start reads it.
    if(MainMenuController.hasPayload){
        setting = MainMenuController.payload;
    }

    threadController.onLinkUpdateHandler += ListenForThreadChange;
}

void Start(){
    m_MusicPlayer.clip = m_MusicClip;
    m_MusicPlayer.Play();
    // Reporting zero use up front lets listeners show the full allowance before any thread is
    // placed.
    ListenForThreadChange(0);
    StartGame();
    playerCollider2D = player.GetComponent<CircleCollider2D>();
    outOfBounds = false;
    // The playable area is centred on the origin and padded by the patch allowance; width 40 with
    // allowance 4 spans 44, reaching 22 each side.
    worldBounds = new Bounds(Vector3.zero, new Vector3(setting.worldWidth + setting.patchFromHoleAllowance, setting.worldHeight + setting.patchFromHoleAllowance, 10.0f));
}

private void ListenForThreadChange(int val){
currNumThread = val;
// With 10 allowed links, a report of 11 gives -1, which is a loss; 10 gives 0, which still plays
// on.
int threadLeft = setting.numberOfAllowedLinks - currNumThread;

if(threadLeft < 0){
    if(LinkLeft != null){
        LinkLeft.Invoke(threadLeft);
    }
    if(RanOutOfThread != null){
        m_AudioPlayer.clip = m_LoseSound;
        m_AudioPlayer.Play();
        m_MusicPlayer.Stop();
        Debug.Log("LOSE: Player Ran Out of Thread");
        RanOutOfThread.Invoke();
    }
    EndLevel();
}else{
    if(LinkLeft != null){
        Debug.Log(threadLeft);
        LinkLeft.Invoke(threadLeft);
    }
}
}

private void ListenForPlayerOutOfLevel(){
    //Technically it's all the way on the level edge
m_AudioPlayer.clip = m_LoseSound;
m_AudioPlayer.Play();
m_MusicPlayer.Stop();
Debug.Log("LOSE: Player out of level");
if(OutOfWorld != null){
    OutOfWorld.Invoke();
}
EndLevel();
}

void Update() 
{
    // The flag latches so the loss fires once, on the first frame the player's collider no longer
    // overlaps the bounds.
    if(!outOfBounds && !worldBounds.Intersects(playerCollider2D.bounds)){
        outOfBounds = true;
        ListenForPlayerOutOfLevel();
    }
}

private void StartGame(){
// The queue copies the setting's colour list, so each hole's request takes the next colour while
// the setting itself stays whole.
presentColors = new List<ClothType>(setting.numHoles);
worldGenerator.Generate(setting);    //Generate the list of patches and holes
// This shares the generator's list object, so removals on completion show in the generator's list
// too.
activeHoles = worldGenerator._spawnHoles;

foreach(GameObject holeObject in worldGenerator._spawnHoles){
    HoleBehaviour holeBehaviour = holeObject.GetComponent<HoleBehaviour>();
    holeBehaviour.holeCompleteHandler += ListenForHoleComplete;
}

SpawnPlayerNextToNearbyPatch();
if(GameStartHandler != null){
    GameStartHandler.Invoke();
}
}

public ClothType RequestForClothColor(){
    Debug.Log("Before: " + presentColors.Count);
    ClothType first = presentColors.First();
    presentColors.RemoveAt(0);
    Debug.Log("After: " + presentColors.Count);
    return first;
}

public ClothType ReturnRandomPresentColor(){
    return setting.numHoles[Random.Range(0, setting.numHoles.Count)];
}

private void SpawnPlayerNextToNearbyPatch(){
    List<GameObject> PatchObjects = worldGenerator._spawnPatchs;
    Debug.Log(PatchObjects.Count + " patches");
    // Picks the patch closest to the player's current spot and puts the player five units above
    // it, keeping the player's z.
    GameObject nearestPatch = PatchObjects.OrderBy((patch) => Vector3.Distance(patch.transform.position, player.transform.position)).FirstOrDefault();
    
    float currZpos = player.transform.position.z;
    
    Vector3 newPos = nearestPatch.transform.position + (Vector3.up * 5);
    newPos.z = currZpos;
    player.transform.position = newPos;
}

private void ListenForHoleComplete(GameObject holeObj){
    Debug.Log(holeObj + " has been completed!");
    activeHoles.Remove(holeObj);
    if(activeHoles.Count == 0){ //All holes complete!
        m_AudioPlayer.clip = m_WinSound;
        m_AudioPlayer.Play();
        m_MusicPlayer.Stop();
        if(AllHolesFilled != null){
            AllHolesFilled.Invoke();
        }
        EndLevel();
    }
}

private void EndLevel(){
Debug.Log("<color=blue> Level End </color>"); //Just for fun
if(GameEndHandler != null){
    GameEndHandler.Invoke();
}
}

#region Events
 
public static event GameStart GameStartHandler;
public static event GameEnd GameEndHandler;
 
public static event LoseEvent RanOutOfThread;

public static event LoseEvent OutOfWorld;

public static event WinEvent AllHolesFilled;

public static event OnLinkUpdate LinkLeft;

#endregion

/// <summary>
/// Static events outlive this scene, so they are cleared here to drop handlers from destroyed
/// objects before the next level subscribes.
/// </summary>
private void OnDestroy() {
    GameStartHandler = null;
    GameEndHandler = null;
    RanOutOfThread = null;
    OutOfWorld = null;
    AllHolesFilled = null;
    LinkLeft = null;
    PatchBehaviour.Cleanup();   //Run cleanup on patches that are in the scene
}

}
