using UnityEngine;

public class ScoreColliderScript : MonoBehaviour
{
    public LogicScript logic;
    // Start is called before the first frame update
    void Start()
    {
        logic = GameObject.FindGameObjectWithTag("Logic").GetComponent<LogicScript>();
    }

    void OnTriggerEnter2D(Collider2D collision) {
        // Only objects on layer 3 count toward the score.
        if (collision.gameObject.layer == 3)
        {
            logic.addScore();
        }
    }
}
