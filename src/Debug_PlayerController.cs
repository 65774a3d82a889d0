using UnityEngine;

public class Debug_PlayerController : MonoBehaviour
{
    private float speed = 10f;

    private Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        // Kinematic, so the velocity from input moves the body without forces or gravity acting on
        // it.
        rb.isKinematic = true;
    }

    // Update is called once per frame
    void Update()
    {
        var currMov = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        currMov *= speed;

        rb.velocity = currMov;

        
    }
}
