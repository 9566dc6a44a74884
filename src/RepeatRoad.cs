/*
 * Loops a scrolling road by snapping it back to its start once it has moved one tile height down,
 * and gives every tile the saved map's sprite.
 */
using UnityEngine;

public class RepeatRoad : MonoBehaviour
{
    private Vector3 startPos;
    private float repeatHeight;
    public Sprite[] mapTextures;
    public GameObject[] mapObject;
    public int mapSelected = 0;
    void Start()
    {
        startPos = transform.position;
        repeatHeight = 85.57994f;
        mapSelected = loadMapSelectedData();
        for (int i = 0; i < mapObject.Length; i++)
        {
            // mapSelected indexes mapTextures, so it must be below that array's length.
            mapObject[i].GetComponent<SpriteRenderer>().sprite = mapTextures[mapSelected];
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.y < startPos.y - repeatHeight)
        {
            transform.position = startPos;
        }
    }
    public int loadMapSelectedData()
    {
        return PlayerPrefs.GetInt("MapSelected", 0);
    }
}
