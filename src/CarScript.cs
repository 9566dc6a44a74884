/*
 * Drives the player's car. On start it restores the chosen car index from PlayerPrefs and uses it
 * to pick the sprite and size the capsule collider. Each frame it turns the held left or right
 * keys into horizontal velocity, but only inside the road bounds. Any collision freezes time and
 * hands control to LogicScript's gameOver.
 */
using UnityEngine;

public class CarScript : MonoBehaviour
{
    public Rigidbody2D rb;
    public LogicScript logic;
    public float turnStrength = 40;
    public Sprite[] carTextures;
    public int carSelected;
    /// <summary>
    /// These are per-car collider fits, indexed by carSelected in step with carTextures and
    /// colliderYSize. All three arrays need an entry for every index the garage can save, which is
    /// 0 to 7.
    /// </summary>
    public float[] colliderYOffset = new float[] {1.5f, 1f, 0.7f, -0.2f, 0, 0, -0.1f, -0.15f};
    public float[] colliderYSize = new float[] {13.85f, 14.6f, 15.2f, 16.5f, 16.7f, 16.7f, 16f, 16.1f};
    // Start is called before the first frame update
    void Start()
    {
        // Time scale is reset here because OnCollisionEnter2D leaves it at 0 when a run ends.
        Time.timeScale = 1;
        logic = GameObject.FindGameObjectWithTag("Logic").GetComponent<LogicScript>();
        carSelected = loadCarSelectedData();
        this.gameObject.GetComponent<SpriteRenderer>().sprite = carTextures[carSelected];
        this.gameObject.GetComponent<CapsuleCollider2D>().offset = new Vector2(0.0f, colliderYOffset[carSelected]);
        this.gameObject.GetComponent<CapsuleCollider2D>().size = new Vector2(7.6f, colliderYSize[carSelected]);
    }

    // Update is called once per frame
    void Update()
    {
        // The car steers only when exactly one direction is held. Holding both sides, or being
        // past x = ±17.75, falls through to the else branch and stops sideways motion; for
        // example, at x = -18 holding A gives zero x velocity. The y velocity is kept in every
        // branch.
        if((Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))  && !(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) && transform.position.x >= -17.75f){
            rb.velocity = new Vector3(-turnStrength, rb.velocity.y, 0);
        }else if((Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))  && !(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) && transform.position.x <= 17.75f){
            rb.velocity = new Vector3(turnStrength, rb.velocity.y, 0);
        }else{
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
        }
    }

    void OnCollisionEnter2D(Collision2D collision) 
    {
        // Freezing time stops physics and any movement scaled by deltaTime before the game-over
        // logic runs.
        Time.timeScale = 0;
        logic.gameOver();
    }

    public int loadCarSelectedData(){
        // The default of 0 is the first car, the only one owned on a fresh save.
        return PlayerPrefs.GetInt("CarSelected", 0);
    }
}
