using UnityEngine;

//Temporary implementation of background tiling based on target position/velocity
public class BackgroundScroller:MonoBehaviour{
public Rigidbody2D target;
public Camera targetCam;
private Renderer _renderer;

private float initProjectionSize;
public Vector2 uv = Vector2.zero;
public Vector2 tiling = Vector2.one;

Vector2 scaleFactor = Vector2.one;

void Start(){
    _renderer = this.gameObject.GetComponent<Renderer>();
    initProjectionSize = targetCam.orthographicSize;
}

void Update(){
    // While paused the quad keeps its last scale.
    if(!UIController._isPaused){
       ScaleByCameraBounds();
    }

    // World size of the quad turns velocity into texture units: 10 units/s across a 20-unit quad
    // shifts the offset by 0.5 per second.
    scaleFactor.x = _renderer.bounds.size.x;
    scaleFactor.y = _renderer.bounds.size.y;

    if(_renderer && target != null){
       Vector2 scroll = target.velocity;
       scroll /= scaleFactor;
       uv += scroll * Time.deltaTime; //Simple implementation of camera-independent background tiling

       // Follows the target in x and y while keeping its own depth.
       transform.position = new Vector3(target.transform.position.x, target.transform.position.y, transform.position.z);
    }

    _renderer.material.mainTextureOffset = uv;
    _renderer.material.mainTextureScale = tiling;
}

private void ScaleByCameraBounds(){ //Lazy implementation of fitting the plane into the viewport
    //Scales a gameobject (which is a quad) instead of tiling the attached Renderer.

    float originDist = transform.position.z;    //Worldspace z coordinate of background plane
    // Opposite screen corners projected at the plane's z give the visible world size, which
    // becomes the quad's scale so it fills the view.
    Vector3 topLeft = new Vector3(0, 0, originDist);
    Vector3 bottomRight = new Vector3(Screen.width, Screen.height, originDist);

    Vector3 reference = targetCam.ScreenToWorldPoint(topLeft);
    Vector3 recordedDims = targetCam.ScreenToWorldPoint(bottomRight) - reference;

    float normalisedWidth = recordedDims.x;
    float normalisedHeight = recordedDims.y;

    transform.localScale = new Vector3(normalisedWidth, normalisedHeight, 1);
}

private void TileByCameraZoom(){ //Have borders at low zoom levels
    float currentProj = targetCam.orthographicSize / initProjectionSize;
    tiling = Vector2.one * currentProj;
    uv += (Vector2.one * 0.5f); //UV positions are based on top left
    uv -= (Vector2.one * 0.5f) * currentProj;
}

}
