using UnityEngine;

/// <summary>
/// Moves a traffic car down at road speed plus its own speed and publishes that total for
/// CarSpawn's lifetime calculation.
/// </summary>
public class CarToDodgeMove : MonoBehaviour
{
    public float carSpeed = 25;
    public float speedForDestroying;
    private int rand;
    public Sprite[] carsToDodge;

    // Start is called before the first frame update
    void Start()
    {
        // The int overload excludes the upper bound, so every sprite index can be picked.
        rand = Random.Range(0, carsToDodge.Length);
        this.gameObject.GetComponent<SpriteRenderer>().sprite = carsToDodge[rand];
    }

    // Update is called once per frame
    void Update()
    {
        //Move with road
        float varCurrentSpeed = GameObject.Find("Road").GetComponent<MoveRoad>().moveSpeed;
        transform.Translate(Vector3.down * (varCurrentSpeed + carSpeed) * Time.deltaTime);
        // Recorded after moving, so it holds the speed of the last frame.
        speedForDestroying = varCurrentSpeed + carSpeed;
    }
}
