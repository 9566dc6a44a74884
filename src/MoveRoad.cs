/*
 * Scrolls this object down each frame at a speed the player raises with W/Up and lowers with
 * S/Down, and sends each change to the LogicScript found in Start. A rising floor drags the speed
 * up over time.
 */
using UnityEngine;

public class MoveRoad : MonoBehaviour
{

    public float moveSpeed = 25;
    public LogicScript logic;
    private float delayForAutoUpSpeed = 2.5f;
    private float timerForAutoUpSpeed = 0f;
    private float maxSpeed = 260;
    private float minSpeed = 10;

    void Start()
    {
        logic = GameObject.FindGameObjectWithTag("Logic").GetComponent<LogicScript>();
        logic.setSpeed(moveSpeed);
    }

    // Update is called once per frame
    void Update()
    {
        // Speed before this frame's input, so setSpeed is sent only when the speed changed.
        float moveSpeedNow = this.moveSpeed;
        transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
        // Holding both keys cancels out; the cap is checked before adding, so speed can pass
        // maxSpeed by one frame's step.
        if((Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))){
            if(!(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))){
                if (this.moveSpeed < maxSpeed){
                    this.moveSpeed += 10*Time.deltaTime;
                }
            }
                
        }
        if ((Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)))
        {
            if (!(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)))
            {
                if (this.moveSpeed > minSpeed)
                {
                    this.moveSpeed -= 10 * Time.deltaTime;
                }
            }

        }
        // The floor rises by 1 about every 2.5 seconds, e.g. from 10 to 14 after about 10 seconds.
        if (this.timerForAutoUpSpeed < this.delayForAutoUpSpeed)
        {
            this.timerForAutoUpSpeed += Time.deltaTime;
        }
        else
        {
            this.minSpeed += 1;
            this.timerForAutoUpSpeed = 0f;
        }
        if(this.moveSpeed < this.minSpeed)
        {
            this.moveSpeed = this.minSpeed;
        }
        if(moveSpeedNow != this.moveSpeed)
        {
            logic.setSpeed(moveSpeed);
        }
    }
}
