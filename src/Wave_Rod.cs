/*
 * Swings the object to launch rigidbodies that touch it. Any trigger entry starts a swing, at most
 * once per half second. The swing is a coroutine that turns the object +45 degrees about z with
 * iTween and back after 0.2 s. While isForce is true during that window, each colliding
 * rigidbody's x velocity is scaled by 1.2, its y velocity set to 10 and its z velocity zeroed.
 */
using UnityEngine;
using System.Collections;

public class Wave_Rod : MonoBehaviour {
    float _delaytime;
    bool isForce;
    // Use this for initialization
    void Start()
    {
        _delaytime = Time.time;
    }

    void OnMouseEnter()
    {
    }

    IEnumerator WavRod()
    {
        yield return 0;
        isForce = true;
        iTween.RotateAdd(gameObject, new Vector3(0, 0, 45), 0.2f);
        yield return new WaitForSeconds(0.2f);
        isForce = false;
        iTween.RotateAdd(gameObject, new Vector3(0, 0, -45), 0.2f);
    }

    void OnTriggerEnter()
    {
        // Example: an entry at t=3.0 starts a swing, and further entries start none until after
        // t=3.5.
        if (Time.time > _delaytime)
        {
            StartCoroutine("WavRod");
            _delaytime = Time.time + 0.5f;
        }

    }
    void OnCollisionStay(Collision collision)
    {

        if (isForce)
        {
                float velocity = collision.rigidbody.velocity.x;
                // Example: an x velocity of 2 becomes 2.4, with an upward speed of 10.
                Vector3 targetVec = new Vector3(1.2f * velocity, 10, 0);
                collision.rigidbody.velocity = targetVec;
            
        }

    }
    void OnCollisionEnter(Collision collision)
    {

        if (isForce) {

                float velocity = collision.rigidbody.velocity.x;
                Vector3 targetVec = new Vector3(1.2f * velocity, 10, 0);
                collision.rigidbody.velocity = targetVec;
            
        }

    }
}
