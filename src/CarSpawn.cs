/*
 * Spawns cars to dodge at a rate that follows the current traffic speed. Start places one
 * reference car, removes its collider and the ScoreCollider object, and records road speed plus
 * car speed as a baseline. Update lengthens or shortens the spawn delay in inverse proportion to
 * that speed and spawns into one of three lanes. It also moves the reference car back up once it
 * falls below deadZone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarSpawn : MonoBehaviour
{
    private float timer; 
    private float laneOffset = 15;
    public float deadZone = -50;
    public GameObject carToDodge;
    private GameObject carInstance;
    private float baseRelativeSpeed;
    private float baseCarSpawnDelay = 2;

 
    // Start is called before the first frame update
    void Start()
    {
        Vector3 positionCarSpawn = GameObject.Find("CarSpawner").transform.position;
        carInstance = Instantiate(carToDodge, new Vector3(positionCarSpawn.x, positionCarSpawn.y, 10), transform.rotation);
        Destroy(GameObject.Find("ScoreCollider"));
        Destroy(carInstance.GetComponent<CapsuleCollider2D>());
        // This baseline speed is captured once; Update scales the spawn delay against it.
        baseRelativeSpeed = GameObject.Find("Road").GetComponent<MoveRoad>().moveSpeed + carInstance.GetComponent<CarToDodgeMove>().carSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        float varCurrentSpeed = GameObject.Find("Road").GetComponent<MoveRoad>().moveSpeed + carInstance.GetComponent<CarToDodgeMove>().carSpeed; 
        // The delay scales inversely with speed: with a baseline of 40 and a current speed of 80,
        // 2 * 40 / 80 gives one spawn every 1 s.
        float relativeDelay = baseCarSpawnDelay * baseRelativeSpeed / varCurrentSpeed;
        if(timer < relativeDelay){
            timer += Time.deltaTime;
        }else{
            timer = 0;
            SpawnCar();
        }
        

        if(carInstance.transform.position.y < deadZone){
            // The reference car is shifted up by 100 rather than destroyed, so it stays in the
            // scene; Update and SpawnCar read its speed every frame.
            carInstance.transform.Translate(Vector3.up * 100);
        }
    }

    void SpawnCar(){
        // Random.Range with ints excludes the upper bound, so the lane factor is -1, 0 or 1 and x
        // is -15, 0 or 15.
        GameObject obj = Instantiate(carToDodge, new Vector3(Random.Range(-1, 2) * laneOffset, transform.position.y, transform.position.z), transform.rotation);
        // The lifetime is the time to travel 100 units at the reference car's current speed plus
        // 0.5 s; for example, 100 / 50 + 0.5 = 2.5 s.
        Destroy(obj, 100/carInstance.GetComponent<CarToDodgeMove>().speedForDestroying + 0.5f);
    }
}
