/*
 * Does the same as Wave_Rod but swings the other way: -45 degrees about z first, then +45 back
 * after 0.2 s. It keeps the same half-second limit between swings, and the same launch of
 * colliding rigidbodies while isForce is set.
 */
using UnityEngine;
using System.Collections;

public class Wave_Rod1 : MonoBehaviour
{
    float _delaytime;
    bool isForce;
    // Use this for initialization
    void Start()
    {
        _delaytime = Time.time;
    }

    

    void OnTriggerEnter()
    {
        if (Time.time > _delaytime)
        {
            StartCoroutine("WavRod");
            _delaytime = Time.time + 0.5f;
        }

    }
    IEnumerator WavRod()
    {
        // Waits one frame before setting isForce and starting the rotation.
        yield return 0;
        isForce = true;
        iTween.RotateAdd(gameObject, new Vector3(0, 0, -45), 0.2f);
        yield return new WaitForSeconds(0.2f);
        isForce = false;
        iTween.RotateAdd(gameObject, new Vector3(0, 0, 45), 0.2f);
    }
    void OnCollisionStay(Collision collision)
    {

        if (isForce)
        {

            float velocity = collision.rigidbody.velocity.x;
            Vector3 targetVec = new Vector3(1.2f * velocity, 10, 0);
            collision.rigidbody.velocity = targetVec;
        }

    }
    void OnCollisionEnter(Collision collision)
    {

        if (isForce)
        {

            // Both Enter and Stay apply the launch, so bodies already touching when the swing
            // begins also get it.
            float velocity = collision.rigidbody.velocity.x;
            Vector3 targetVec = new Vector3(1.2f * velocity, 10, 0);
            collision.rigidbody.velocity = targetVec;

        }

    }
}
