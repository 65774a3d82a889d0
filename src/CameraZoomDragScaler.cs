/*
 * Zooms an orthographic camera out while the player drags: drag length sets a target size,
 * SmoothDamp eases the camera toward it, and once the drag ends the target drifts back to the
 * starting size.
 */
using UnityEngine;

public class CameraZoomDragScaler:MonoBehaviour{
public MouseInputBehaviour dragComp;

public Camera targetCam;
private float initZoom;

public float zoomSpeed = 2.0f;
private float currZoom;
private float targetZoom;

public float minMagDrag = 1.0f;
public float maxMagDrag = 3.0f;
public float maxZoomFactor = 2.0f;
private float zoomVel;

public float smoothZoomTime = 0.4f;
public float smoothingClamp = 3.0f;
public float smoothResetFactor = 3.0f;
private bool isZooming;

public float resetSpeed = 5.0f;
private void Start()
{
if(dragComp == null){
dragComp = MouseInputBehaviour.FindObjectOfType<MouseInputBehaviour>();
}

dragComp.onDragHandler += OnDragHandler;
dragComp.onDragFinishHandler += OnDragFinished;

if(targetCam == null){
targetCam = Camera.main;
}

// The size at start is the resting zoom that drags scale from and that releases return to.
initZoom = targetCam.orthographicSize;
currZoom = targetZoom = initZoom;

}

private void Update()
{
if(!isZooming){
   targetZoom = Mathf.MoveTowards(targetZoom, initZoom, Time.deltaTime * resetSpeed);
}
currZoom = Mathf.SmoothDamp(
currZoom, 
targetZoom, 
ref zoomVel, 
isZooming ? smoothZoomTime : (smoothZoomTime / smoothResetFactor), 
smoothingClamp);

targetCam.orthographicSize = currZoom;
}

private void OnDragHandler(Vector2 dragDelta){
if(!isZooming){
    isZooming = true;
}

float dragMag = dragDelta.magnitude;
// Maps drag length onto 0..1; with the defaults a drag of 2 gives 0.5, and anything at or above 3
// gives 1.
float interp = Mathf.Clamp01(Mathf.InverseLerp(minMagDrag, maxMagDrag, dragMag));
targetZoom = Mathfx.Lerp(initZoom, initZoom * maxZoomFactor, interp);
}

private void OnDragFinished(Vector2 dragEnd){
isZooming = false;
}
}
