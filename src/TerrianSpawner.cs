/*
 * Spawns a copy of terrian as a child of this object, at its position, every spawnDelay seconds
 * for as long as this object runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TerrianSpawner : MonoBehaviour
{
    public GameObject terrian;
    public float spawnDelay;
    void Start()
    {
        StartCoroutine(SpawnBigBall());
    }

    IEnumerator SpawnBigBall()
    {
        while (true)
        {
            Instantiate(terrian, transform);
            yield return new WaitForSeconds(spawnDelay);
        }
    }
}
