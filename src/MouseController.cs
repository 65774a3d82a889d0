using UnityEngine;

public class MouseController : MonoBehaviour
{
    public MouseInputBehaviour m_Input;
    public float m_LaunchSpeed = 5.0f;     //Launch velocity per world unit of drag
    public GameObject m_CurrentCloth;

    private Rigidbody2D m_Body;

    void Start()
    {
        m_Body = this.gameObject.GetComponent<Rigidbody2D>();
        if(m_Input == null){
            m_Input = GameObject.FindObjectOfType<MouseInputBehaviour>();
        }
        m_Input.onDragFinishHandler += Launch;
    }

    // Like a slingshot, the player flies away from the direction of the drag.
    void Launch(Vector2 drag){
        m_Body.velocity = -drag * m_LaunchSpeed;
    }

    private void OnTriggerEnter2D(Collider2D other) {
        var cloth = other.GetComponent<GrabbableCloth>();
        if(cloth == null || other.gameObject == m_CurrentCloth)
            return;

        // Only one cloth is held at a time; the one held before fades out.
        if(m_CurrentCloth){
            m_CurrentCloth.GetComponent<GrabbableCloth>().DestroyCloth();
        }
        m_CurrentCloth = other.gameObject;
        cloth.m_DisableCloth = true;
        cloth.Grabbed();
        other.transform.parent = this.transform;
    }
}
