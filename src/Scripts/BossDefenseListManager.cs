using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossDefenseListManager : MonoBehaviour
{
    public UIGrid gridObject;

    public GameObject bossMobListObject;

    BossmobDefenseManager bossDefenseManagerScript;

    void OnEnable()
    {
        bossDefenseManagerScript = GameObject.Find("BossmobDefenseManager").GetComponent<BossmobDefenseManager>();

        StartCoroutine(BossListInstantiate());
    }

    /// <summary>
    /// Creates one list row per boss data entry, one row per frame, and repositions the grid only
    /// after the last row exists. The do-while body runs at least once, so an empty table still
    /// produces one row.
    /// </summary>
    IEnumerator BossListInstantiate()
    {
        int listAmount = CsvLoader.Instance.bossMobData.Count;

        int count = 0;

        do{
            GameObject listItem = Instantiate(bossMobListObject) as GameObject;
            listItem.transform.parent = gridObject.transform;
            listItem.transform.localScale = Vector3.one;

            BossmobListItem bossMobListItemScript = listItem.GetComponent<BossmobListItem>();
            // Boss numbers are 1-based, so data row 0 becomes boss 1.
            bossMobListItemScript.bossMobNum = count + 1;

            count++;

            yield return null;
        } while(count < listAmount);

        gridObject.Reposition();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
