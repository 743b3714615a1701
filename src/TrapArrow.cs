/*
 * Fires arrows from every arrowPositions transform at a fixed interval, using a pool of arrow
 * instances. Awake turns timeNext into an absolute time and builds the pool; FixedUpdate calls
 * Arch each time the interval passes, and only when timeOffset is positive.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapArrow : MonoBehaviour
{
    #region Parameters
    public GameObject Arrow;
    public float timeOffset;
    public Transform[] arrowPositions;
    public float timeNext;
    #endregion

    List<GameObject> arrowsPool = new List<GameObject>();
    int poolIndex;

    private void Awake()
    {
        timeNext += Time.time;

        // Six arrows per position, e.g. 2 positions give a pool of 12.
        for (int i = 0; i < 6 * arrowPositions.Length; i++)
        {
            arrowsPool.Add(Instantiate(Arrow));
            arrowsPool[i].SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        if (timeOffset > 0 && Time.time > timeNext)
        {
            Arch();
            timeNext = Time.time + timeOffset;
        }
    }

    public void Arch()
    {
        foreach (var pos in arrowPositions)
        {
            arrowsPool[poolIndex].SetActive(true);
            arrowsPool[poolIndex].transform.position = pos.position;
            arrowsPool[poolIndex].transform.rotation = pos.rotation;
            // Cycles the index round-robin, reusing the oldest arrow whatever its current state.
            if (poolIndex < 6 * arrowPositions.Length - 1) poolIndex++;
            else poolIndex = 0;
        }
    }
}
