/*
 * Spawns one Enemyrb at this transform after a countdown. ToStart runs the timer coroutine, which
 * takes one from time each second. At zero it spawns the enemy, clears the boss's CountDownOn so
 * the next chase starts the countdown again, and sets time to 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{

    public GameObject Enemyrb;
    public float time = 50;
    public DeplacementBoss1 Count;


    public void ToStart()
    {
        StartCoroutine(timer());
    }

    IEnumerator timer()
    {
        while (time > 0)
        {

            yield return new WaitForSeconds(1);
            time--;


        }

        Instantiate(Enemyrb, transform.position, transform.rotation);
        Count.CountDownOn = false;
        // Only the first countdown uses the starting value of 50 seconds. After that, each
        // countdown lasts 5 seconds.
        time = 5;

    }
      
}
