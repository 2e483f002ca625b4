/*
 * Drains its x scale each physics step and refills when GameManager feeds it. At empty, it makes
 * the destructor release one decor and resets its scale to 1.
 */
using UnityEngine;

public class WakBarManager : MonoBehaviour {
    public GameObject destructor;
    public float rediusRatio;
    Vector3 size;

    // Use this for initialization
    void Start () {
        size = transform.localScale; 
    }
	
	// FixedUpdate is called at a fixed time step, whatever the frame rate
	void FixedUpdate () {
        if (transform.localScale.x > 0)
        {
            // Each step drains rediusRatio percent of the starting width. A ratio of 0.01 on width
            // 1 removes 0.0001, and a feed of value 1 adds 0.02, which is 200 steps' worth.
            transform.localScale = new Vector3(transform.localScale.x - (rediusRatio * (size.x / 100)), size.y, size.z);
        }
        else
        {
            onEmpty();
        }
    }

    void onEmpty()
    {
        destructor.GetComponent<DestructorScript>().destroyOne();
        transform.localScale = new Vector3(1, 1, 1);
    }

    public void feed(int  value)
    {
        float speed = rediusRatio * value * 2;
        Debug.Log("feed factor : " + speed);
        transform.localScale = new Vector3(Mathf.Clamp01 (transform.localScale.x + speed), transform.localScale.y, transform.localScale.z);
    }
}
