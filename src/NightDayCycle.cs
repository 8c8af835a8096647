/*
 * Day/night clock that runs only on the server. Each frame it rotates this object at a fixed rate
 * and advances timeOfDay, which wraps every cycle. The first frame inside the nightStart–nightEnd
 * window spawns mobCount enemies once, and leaving the window clears hasSpawn so the next night
 * spawns again.
 */
using UnityEngine;
using Mirror;
public class NightDayCycle : NetworkBehaviour
{
    private const float SecondsInDay = 86400;
    public float DayCycleInMinutes = 0.5f;
    public float _dayCycleInSeconds;
    public float _degreeRotation;
    public float nightStart;
    public float nightEnd;
    public float timeOfDay;
    public float realTime;
    public int mobCount = 10;
    public bool hasSpawn;
    public bool isNight;
    CustomNetworkManager manager;
    void Start()
    {
        _dayCycleInSeconds = (DayCycleInMinutes * 60);
        float totalDegrees = 360;

        // This reduces to 360 / _dayCycleInSeconds degrees per second. For example, 0.5 minutes
        // gives a 30-second cycle and 12 degrees per second, which is one full turn per cycle.
        _degreeRotation = ((totalDegrees / SecondsInDay) * SecondsInDay) / _dayCycleInSeconds;
        manager = FindObjectOfType<CustomNetworkManager>(); 
    }

    // Update is called once per frame
    void Update()
    {
        if (isServer)
        {
            transform.Rotate(new Vector3(_degreeRotation, 0, 0) * Time.deltaTime);

            timeOfDay += Time.deltaTime;

            if (timeOfDay > _dayCycleInSeconds)
            {
                timeOfDay = timeOfDay - _dayCycleInSeconds;
            }

            // Fraction of the cycle that has passed, from 0 to 1; nightStart and nightEnd are
            // measured on this scale.
            realTime = timeOfDay / _dayCycleInSeconds;

            if (realTime >= nightStart && realTime <= nightEnd)
            {
                isNight = true;
                if (!hasSpawn)
                {
                    for (int i = 0; i <mobCount;i++) {

                        NetworkServer.Spawn(Instantiate(manager.phaco, manager.mobSpawnPoint.position, Quaternion.identity));
                    }
                    hasSpawn = true;
                }
            }
            else
            {
                isNight = false;
                hasSpawn = false;
            }
        }
    }
}
