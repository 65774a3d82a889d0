/*
 * Each frame snaps this object onto the target's x and y, keeping its own z so a camera keeps its
 * depth.
 */
using UnityEngine;
public class CameraFollow:MonoBehaviour{
public Transform target;

private void Start(){

}
private void Update(){
Vector3 targetLocation = CalculateFollowLocation(target);
transform.position = targetLocation;
}

private Vector3 CalculateFollowLocation(Transform actor){
return new Vector3(actor.position.x, actor.position.y, transform.position.z);
}
}
