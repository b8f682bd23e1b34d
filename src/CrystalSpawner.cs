/*
 * With a 6-in-10 chance, activates a contiguous random run of 2 to maxCrystal crystals; maxCrystal
 * 0 means the whole array.
 */
using UnityEngine;

public class CrystalSpawner : MonoBehaviour
{
    public int maxCrystal;
    public GameObject[] crystals;
    void Start()
    {
        if(maxCrystal == 0)
            maxCrystal = crystals.Length;
        SpawnCrystal();
    }
    public void SpawnCrystal()
    {
        int SpawnPercentage = Random.Range(0,10);
        if(SpawnPercentage <= 5)
        {
            int crystalCount = Random.Range(2, maxCrystal + 1);

            // Example: 5 crystals and count 3 give an offset of 0 to 2, and offset 1 lights
            // indices 1 to 3.
            int saveCount = Random.Range(0, crystals.Length - crystalCount + 1);
            crystalCount = crystalCount + saveCount;

            for(int i = saveCount; i <crystalCount; i++)
            {
                crystals[i].SetActive(true);
            }
        }
    }
}
