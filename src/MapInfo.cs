/*
 * Holds a map piece's start, end and spawn points for other scripts.
 */
using UnityEngine;

public class MapInfo : MonoBehaviour
{

    public Transform startPoint;
    public Transform endPoint;
    public Transform spawnPoint;
    
}
