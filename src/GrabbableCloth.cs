/*
 * Drives a floating cloth pickup: each physics step advances a phase that sways it side to side
 * and pushes it downward in pulses while tilting it, and it fades out and is destroyed once it
 * strays too far from the player. Its type and tint come from the game controller and colour
 * manager at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ClothType
{
    RedCloth,
    GreenCloth,
    BlueCloth,
    YellowCloth
}
public class GrabbableCloth : MonoBehaviour
{
    //The player is inside clothRange in these cloth
    GameObject m_Player;

    //These are used to move cloth up and down
    public float m_VerticalSpeed = 1.5f;
    public float m_HorizontalSpeed = 4.0f;
    public float m_VerticalSpeedRandom = 0.2f;
    public float m_HorizontalSpeedRandom = 0.4f;

    /// <summary>
    /// One full period of sin and cos; ClothSpawnManager starts each cloth at a random phase below
    /// it so spawned cloths move out of step.
    /// </summary>
    public const float m_MaxTime = 2 * Mathf.PI;
    public ClothType m_ClothType;
    public float m_TimePassed;

    public float m_MinRotValue;
    public float m_MaxRotValue;
    public SpriteRenderer m_Sprite;
    public Collider2D m_Collider;

    public float m_CheckPlayerDistanceInterval = 3.0f;
    public float m_CheckPlayerDistanceTimer;
    public float m_DeleteIfDistanceFromPlayer = 30.0f;

    public bool m_DisableCloth;
    // Start is called before the first frame update
    void Start()
    {
        if(m_Player == null){
            m_Player = GameObject.FindGameObjectWithTag("Player");
        }
        this.m_VerticalSpeed += Random.Range(-m_VerticalSpeedRandom, m_VerticalSpeedRandom);
        this.m_HorizontalSpeed += Random.Range(-m_HorizontalSpeedRandom, m_HorizontalSpeedRandom);
        this.m_MinRotValue = Random.Range(0.0f, 7.5f);
        this.m_MaxRotValue = Random.Range(50.0f, 65.0f);
        this.m_ClothType = GameObject.FindObjectOfType<GameController>().ReturnRandomPresentColor();
        
        var spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        if(spriteRenderer){
            spriteRenderer.color = ColourManager.instance.GetClothColorFromEnum(m_ClothType);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(m_DisableCloth)
            return;

        if(m_Player != null){
            m_CheckPlayerDistanceTimer += Time.deltaTime;
            if(m_CheckPlayerDistanceTimer > m_CheckPlayerDistanceInterval){
                m_CheckPlayerDistanceTimer = 0.0f;
                // Squared distances in x and y avoid a square root; with the default 30 the cloth
                // goes once it is more than 900 squared units away, checked every 3 seconds.
                if(Vector2.SqrMagnitude(m_Player.transform.position - this.transform.position) > m_DeleteIfDistanceFromPlayer * m_DeleteIfDistanceFromPlayer){
                    DestroyCloth();
                }
            }
        }
    }

    private void FixedUpdate() {
        if(m_DisableCloth)
            return;

        m_TimePassed += Time.fixedDeltaTime;
        // Wraps the phase back to zero after one cycle.
        if(m_TimePassed > m_MaxTime){
            m_TimePassed = 0;
        }
        var finalPos = new Vector3(this.transform.position.x + GetHorizontalSpeed(), this.transform.position.y + GetVerticalSpeed(), 0);
        this.transform.position = finalPos;
    }
    public float GetVerticalSpeed(){
        // The absolute value keeps each vertical step at zero or downward, so the cloth pauses at
        // the start, middle and end of the cycle.
        var sin = Mathf.Abs(Mathf.Sin(m_TimePassed));
        var standardSpeed = -sin * m_VerticalSpeed * Time.fixedDeltaTime;
        // Near the top of the curve a new lower tilt bound is picked, and near zero, including
        // right after the wrap to 0, a new upper bound, a whole number from 50 to 64.
        if(sin > 0.99f)
            m_MinRotValue = Random.Range(0.0f, 7.5f);
        if(sin - Mathf.Epsilon < 0f + Mathf.Epsilon)
            m_MaxRotValue = Random.Range(50, 65);
        // Tilt around x follows the same curve: least tilt when the cloth is still, most when it
        // sinks fastest.
        float rot = Mathf.Lerp(m_MinRotValue, m_MaxRotValue, sin);
        this.transform.rotation = Quaternion.Euler(rot, 0, 0);
        return standardSpeed;
    }
    public float GetHorizontalSpeed(){
        var cos = Mathf.Cos(m_TimePassed);
        var standardSpeed = cos * m_HorizontalSpeed * Time.fixedDeltaTime;
        return standardSpeed;
    }

    public ParticleSystem m_GrabbedPS;
    public ParticleSystem m_DeathPS;

    public void Grabbed(){
        m_GrabbedPS.gameObject.SetActive(true);
        m_GrabbedPS.Emit(30);
    }

    [ContextMenu("dest")]
    public void DestroyCloth(){
        StartCoroutine(DestroyingCloth());
    }

    /// <summary>
    /// Alpha drops from 1 to 0 over about one second of frame time, then the object is destroyed.
    /// </summary>
    IEnumerator DestroyingCloth(){
        float timer = 0.0f;
        m_DeathPS.gameObject.SetActive(true);
        while(timer < 1.0f){
            float anim = Mathf.Lerp(1, 0, timer);
            timer += Time.deltaTime;

            var color = m_Sprite.color;
            color.a = anim;
            m_Sprite.color = color;

            yield return null;
        }
        Destroy(this.gameObject);
    }

}
