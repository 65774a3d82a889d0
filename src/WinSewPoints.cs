using UnityEngine;

public class WinSewPoints : MonoBehaviour
{
    // Raised with this point when the player touches it; the hole decides whether it counts.
    public event SewPointCollected SewPointHandler;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && SewPointHandler != null)
        {
            SewPointHandler(this.gameObject);
        }
    }
}
