using UnityEngine;

public class PatchBehaviour : MonoBehaviour
{
    // Static so ThreadController hears every patch without a reference to each one.
    public static event OnPatchTrigger onPatchTriggered;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && onPatchTriggered != null)
        {
            onPatchTriggered(this.gameObject);
        }
    }

    // Drops the handlers, since a static event outlives the scene.
    public static void Cleanup()
    {
        onPatchTriggered = null;
    }
}
