/*
 * Builds an endless chain of level pieces by placing prefabs end to start and keeping a sliding
 * window of live pieces under this object. On start it places the first piece and fills the chain
 * to MaxStage pieces. A coroutine then checks once a second and adds updateAmount more pieces
 * whenever the generated count comes near the player's count, destroying as many of the oldest
 * pieces. Which prefab is picked depends on a difficulty tier taken from the generated count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageGenerator : MonoBehaviour
{
    public static StageGenerator instance;
    public int currentIndex = 0;
    public int playerIndex = 0;

    public GameObject startStage;
    public GameObject[] stageObjects;
    public List<GameObject> stageList = new List<GameObject>();
    public int updateAmount;
    public int MaxStage;

    public Vector2 mapEndPoint;

    public bool spawning = false;

    public int difficult;
    private const int Max_Difficult = 5;

    //공백 개수 제한
    private int low_map;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        difficult = 0;
        // When the test flag is set, no pieces are generated and the coroutine never starts.
        if(!PlayManager.instance.tests) {
            currentIndex = 0;
            spawning = true;
            StartMapGenerate();
            StartCoroutine(CheckMap());
        }
        
    }

    //스테이지 시작할 때마다 인덱스 업
    public void IndexUp()
    {
        PlayManager.instance.CheckPointRecord();
        playerIndex++;
    }

    IEnumerator CheckMap()
    {
        while(spawning)
        {
            // With playerIndex 3 and updateAmount 2, new pieces are added while currentIndex is 5
            // or less.
            if (currentIndex <= playerIndex + updateAmount)
            {
                UpdateStage(updateAmount);
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    //맵 생성
    public void StartMapGenerate()
    {
        GameObject activeStage = Instantiate(startStage, new Vector2(0, 0), Quaternion.identity, transform);
        stageList.Add(activeStage);
        currentIndex = 1;
        mapEndPoint = activeStage.GetComponent<MapInfo>().endPoint.position;
        UpdateStage(MaxStage - 1);
    }

    public void UpdateStage(int num)
    {
        for(int i = 0; i<num;i++)
        {
            GameObject activeStage = GenerateStage();
            activeStage.transform.SetParent(transform);
            stageList.Add(activeStage);
            currentIndex++;
        }
        DestroyOldStage(num);
    }

    GameObject GenerateStage()
    {
        // The tier is currentIndex / 3, capped at 5, and each tier uses its own block of five
        // prefabs. At index 7 the tier is 2, so a prefab from 10 to 14 is picked.
        difficult = currentIndex / 3;
        if(difficult > Max_Difficult)
        {
            difficult = 5;
        }

        int stageIndex = 0;

        //공백 개수 초기화
        if(currentIndex%3==0)
        {
            // On every third index, one easier piece is allowed again.
            low_map = 1;
        }

        if(difficult%2==0)//짝수면
        {
            //무작위
            stageIndex = UnityEngine.Random.Range(difficult * 5, (difficult + 1) * 5);
        }
        else if(difficult%2==1)//홀수면
        {
            // A roll under 2 out of 0 to 5 gives about a 40% chance of taking a piece from the
            // previous tier's block.
            float rand = UnityEngine.Random.Range(0f, 5f);
            if(rand<2 && low_map > 0)//일부 맵 쉬움으로 변경 & 조건에 맞을때
            {
                stageIndex = UnityEngine.Random.Range((difficult - 1) * 5, difficult * 5);
                low_map--;
            }
            else
            {
                //무작위
                stageIndex = UnityEngine.Random.Range(difficult * 5, (difficult + 1) * 5);
            }
        }

        //겹치지 않도록 조정
        GameObject lastStage = stageList[stageList.Count-1];
        // The last 7 characters are removed from the instance name to get back the prefab name.
        // The reroll draws only from the current tier's block.
        while (stageObjects[stageIndex].name.Equals(lastStage.name.Substring(0, lastStage.name.Length - 7)))
        {
            stageIndex = UnityEngine.Random.Range(difficult * 5, (difficult + 1) * 5);
        }

        //생성
        GameObject activeStage = Instantiate(stageObjects[stageIndex]);

        //생성 위치 조정
        MapInfo info = activeStage.GetComponent<MapInfo>();
        Vector2 tempStartpoint = info.startPoint.position;
        // This offset moves the new piece so its start point lands on the previous piece's end
        // point.
        Vector3 MapMove = new Vector3(mapEndPoint.x - tempStartpoint.x, mapEndPoint.y - tempStartpoint.y, 0);

        Vector3 tempStagePos = activeStage.transform.position;
        activeStage.transform.position = new Vector3(tempStagePos.x+MapMove.x, tempStagePos.y+MapMove.y, 0);
        mapEndPoint = info.endPoint.position;
        return activeStage;
    }

    void DestroyOldStage(int num = 0)
    {
        // Pieces are trimmed only after the list grows beyond MaxStage, and the oldest pieces are
        // removed first.
        if(MaxStage<stageList.Count)
        {
            for(int i = 0; i < num; i++)
            {
                GameObject temp = stageList[0];
                stageList.RemoveAt(0);
                Destroy(temp);
            }
        }
    }
}
