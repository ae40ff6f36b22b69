using UnityEngine;

/// <summary>
/// Rope piece that breaks its joint on White when the "_mouse" object enters its trigger.
/// </summary>
public class TriggerControl : MonoBehaviour {
	public GameObject White;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

    }

    void OnTriggerEnter(Collider other)
    {
		if (other.gameObject.tag == "_mouse")
        {
			if(GameControler.isMusicPlaying){

                Test2.Instance.Play_Cut_rope();
			}
            // A near-zero break force makes the physics engine snap the joint on its next step.
            White.GetComponent<FixedJoint>().breakForce = 0.00000001f;
			
			// The short delay gives the joint time to break before this piece goes.
			Destroy(gameObject,0.05f);
		}
	}
}
