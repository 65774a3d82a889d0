using UnityEngine;

public class MouseInputBehaviour:MonoBehaviour{
public event OnDragEvent onDragHandler;
public event OnDragFinishEvent onDragFinishHandler;

private Vector3 pressPoint;
private Vector2 drag;

private void Update(){
// The drag is the world offset from the press point to the pointer, so its length is in world units.
if(Input.GetMouseButtonDown(0)){
    pressPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
}
if(Input.GetMouseButton(0)){
    drag = Camera.main.ScreenToWorldPoint(Input.mousePosition) - pressPoint;
    if(onDragHandler != null){
        onDragHandler.Invoke(drag);
    }
}
if(Input.GetMouseButtonUp(0) && onDragFinishHandler != null){
    onDragFinishHandler.Invoke(drag);
}
}
}
