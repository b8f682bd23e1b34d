using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns Max_spawning copies at consecutive positions, starting at a random index. The start index
/// is never the same twice in a row.
/// </summary>
public class TerrianRandomSpawner : MonoBehaviour
{
    public GameObject terrian;
    public float spawnDelay;
    public Transform[] positions;
    public int Max_spawning = 0;

    void Start()
    {
        StartCoroutine(SpawnBigBall());
    }

    IEnumerator SpawnBigBall()
    {
        int previous_random = -1;
        while (true)
        {
            // Exclusive upper bound is positions.Length - (Max_spawning - 1), so random + i stays
            // in range. With 5 positions and 2 copies, starts run 0 to 3.
            int random = Random.Range(0, positions.Length - Mathf.Clamp(Max_spawning-1,0,Max_spawning));
            
            // A repeated pick waits one frame and rerolls. With only one possible start, this
            // spawns once, then loops forever without spawning again.
            if(previous_random == random)
            {
                yield return null;
                continue;
            }

            for(int i=0 ; i<Max_spawning; i++)
            {
                Instantiate(terrian, positions[random+i]);
            }
            previous_random = random;

            yield return new WaitForSeconds(spawnDelay);
        }
    }
}
