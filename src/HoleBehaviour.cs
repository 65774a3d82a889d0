/*
 * Makes a hole that needs a cloth of one colour: at start it takes the next colour from the game
 * controller and scatters sew points over its sprite with Poisson disc sampling. Each sew point
 * touched with the right cloth, or with none held, is removed; when none remain the hole shows its
 * completed sprite, destroys the held cloth and notifies its subscribers.
 */
using System.Collections.Generic;
using UnityEngine;

public class HoleBehaviour:MonoBehaviour{
public GameObject sewPointPrefab;
public float minRadius = 0.4f;

private SpriteRenderer _renderer;
private Vector2 renderBounds = Vector2.one;
public bool generateOnStart = true;

public Sprite completedSprite;

private List<GameObject> WinPoints = new List<GameObject>();

public ClothType targetCloth;

public event HoleComplete holeCompleteHandler;
private int numSewLeft;

[Header("SFX")]
public AudioSource m_AudioPlayer;
public AudioClip m_CollectedSound;
public AudioClip m_FailCollectSound;

public ParticleSystem m_PS;

private void Start()
{
    _renderer = this.gameObject.GetComponent<SpriteRenderer>();
    // Read before sampling, since the sprite's world size sets the area over which sew points are
    // spread.
    renderBounds = _renderer.bounds.size;

    targetCloth = GameObject.FindObjectOfType<GameController>().RequestForClothColor();
    if(generateOnStart){
        GenerateSewPoints();
    }

    if(_renderer){
        _renderer.color = ColourManager.instance.GetClothColorFromEnum(targetCloth);
    }
}

private void Update()
{
    
}

private void GenerateSewPoints()
{
    PoissonDiscSampler sampler = new PoissonDiscSampler(renderBounds.x, renderBounds.y, minRadius);
        foreach (Vector2 sample in sampler.Samples())
        {
            // Samples span 0..width and 0..height, so subtracting half the size centres them on
            // the hole; a 2 by 1 sprite shifts each sample by (-1, -0.5).
            var pos = transform.position + (Vector3)sample - ((Vector3)renderBounds / 2.0f);
            var obj = Instantiate(sewPointPrefab);
            obj.transform.position = pos;
            obj.transform.parent = this.transform;
            var sewPoints = obj.GetComponent<WinSewPoints>();
            sewPoints.SewPointHandler += SewPointCollectedCallback;
            WinPoints.Add(obj);
        }
    
    Debug.Log(gameObject.name + " is generating " + WinPoints.Count + " SewPoints");
}

private void SewPointCollectedCallback(GameObject obj){
    Debug.Log("Sew point collected callback");

    MouseController mc = GameObject.FindObjectOfType<MouseController>();
    if(mc){
        if(mc.m_CurrentCloth){
            var grabVars = mc.m_CurrentCloth.GetComponent<GrabbableCloth>();
            var correctCloth = grabVars.m_ClothType == targetCloth;
            // A wrong colour leaves the point in place, so it can still be collected later with
            // the right cloth.
            if(!correctCloth){
                ErrorCallback(obj);
                return;
            }
        }
    }

    m_AudioPlayer.clip = m_CollectedSound;
    m_AudioPlayer.Play();

    WinPoints.Remove(obj);
    Destroy(obj);
    if(WinPoints.Count == 0){
        HoleCompleteCallback();
    }
}

private void ErrorCallback(GameObject obj){
    Debug.Log(obj.name + "is touched but the player has the wrong cloth!");
}

private void HoleCompleteCallback(){
    Debug.Log("Hole is complete!");
    _renderer.sprite = completedSprite;
    _renderer.color = ColourManager.instance.GetClothColorFromEnum(targetCloth);

    m_PS.Emit(50);

    var mc = GameObject.FindObjectOfType<MouseController>();
    if(mc){
    	if(mc.m_CurrentCloth){
            var cloth = mc.m_CurrentCloth.GetComponent<GrabbableCloth>();
            // The reference is cleared before the fade starts, so the mouse no longer holds a
            // cloth that is being destroyed.
            mc.m_CurrentCloth = null;
            cloth.DestroyCloth();
        }
    }

    if(holeCompleteHandler != null){
        holeCompleteHandler.Invoke(this.gameObject);    //Tell GameController to increment win conditon
    }
}

}
