/*
 * Every SpawnRt seconds, moves the spawner to a random point and instantiates the PowerUp prefab
 * there.
 */
using System.Xml.Serialization;
using UnityEngine;

public class powerupSpawner : MonoBehaviour
{
    public float timeSinceLastP;
    public GameObject PowerUp;
    private Vector3 RandLoc;
    public float SpawnRt;
    void Update()
    {
        timeSinceLastP += Time.deltaTime;
        if (timeSinceLastP > SpawnRt)
        {
            timeSinceLastP = 0;
            // The integer ranges give x in -900..899 and y in -900..799, inside Car_Drive's wrap
            // bounds.
            RandLoc = new Vector3(Random.Range(-900, 900), Random.Range(-900, 800), 0);
            transform.position = RandLoc;
            Instantiate(PowerUp, gameObject.transform.position, gameObject.transform.rotation);
        }
    }
}
