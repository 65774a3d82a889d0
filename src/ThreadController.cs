using System.Collections.Generic;
using UnityEngine;

// Controls the thread line's interaction with patches
public class ThreadController : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public List<GameObject> anchorPoints = new List<GameObject>();
    public int linkUsed;
    /// <summary>
    /// Rebuilt from anchorPoints on every render.
    /// </summary>
    List<Vector3> linePos = new List<Vector3>();

    // Subscriber event for when a link updates
    public event OnLinkUpdate onLinkUpdateHandler;

    // Start is called before the first frame update
    void Start()
    {
        // Subscribes to a static event; nothing here unsubscribes.
        PatchBehaviour.onPatchTriggered += PatchTriggerHandler;

        if (!lineRenderer)
        {
            lineRenderer = gameObject.GetComponent<LineRenderer>();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    // Render the lines
    private void RenderThreadline()
    {
        linePos.Clear();
        // Sized to anchorPoints so each slot maps to one anchor by index.
        linePos = new List<Vector3>(new Vector3[anchorPoints.Count]);

        for (int i = 0; i < linePos.Count; i++)
        {
            linePos[i] = anchorPoints[i].transform.position;
        }

        lineRenderer.positionCount = linePos.Count;
        lineRenderer.SetPositions(linePos.ToArray());
    }

    // This is only called when player is in the patch.
    private void PatchTriggerHandler(GameObject obj)
    {
        Debug.Log("Player has entered a patch");
        //Check 1: If the list is empty, add the object
        if (anchorPoints.Count == 0)
        {
            anchorPoints.Add(obj);
        }
        //Check 2: If the object is not the same as the last object
        else if (anchorPoints[anchorPoints.Count - 1] != obj)
        {
            //Check 3: If the object is not the same as the second last object
            if (anchorPoints.Count == 1 || obj != anchorPoints[anchorPoints.Count - 2])
            {
                linkUsed += 1;
                anchorPoints.Add(obj);
            }
            else
            {
                linkUsed -= 1;
                anchorPoints.RemoveAt(anchorPoints.Count - 1);
            }

            // publish link update  to whomever
            if (onLinkUpdateHandler != null)
                onLinkUpdateHandler(linkUsed);
        }
        //else, just rerender lines
        RenderThreadline();
    }
}
