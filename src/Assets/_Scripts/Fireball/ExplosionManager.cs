/*
 * Destroys its object once lifeTime seconds of scaled game time have passed since Awake.
 */
using UnityEngine;

public class ExplosionManager : MonoBehaviour
{
    public float lifeTime = 2f;
    public float startTime;
    
    void Awake()
    {
        startTime = Time.time;
    }
    
    void Update()
    {
        if (Time.time - startTime > lifeTime)
        {
            Destroy(gameObject);
        }
    }
}
