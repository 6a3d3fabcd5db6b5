/*
 * Keeps a queue of inactive prefab copies parked under offScreenPosition and fills it with
 * maxObjectsInPool copies at Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DodgerPool : MonoBehaviour {
    public GameObject prefab;
    public Queue<GameObject> pool;
    public Transform offScreenPosition;

    public int maxObjectsInPool = 20;

    void Awake() {
        pool = new Queue<GameObject>();
        for (int i = 0; i < maxObjectsInPool; i++)
        {
            CreateAndAddToPool();
        }
    }

    void CreateAndAddToPool(){
        GameObject obj = Instantiate(this.prefab, offScreenPosition.position, Quaternion.identity);
        this.Enqueue(obj);
    }

    public void Enqueue(GameObject go){
        // Every object is deactivated and reparented here, whether new or returned, so Dequeue
        // hands out inactive objects.
        go.SetActive (false);
        go.transform.parent = offScreenPosition;
        go.transform.position = offScreenPosition.position;
        pool.Enqueue(go);
    }

    public GameObject Dequeue(){
        // An empty pool grows by one instead of failing, so the total can exceed maxObjectsInPool.
        if(pool.Count == 0){
            this.CreateAndAddToPool();
        }
        return pool.Dequeue();
    }
}
