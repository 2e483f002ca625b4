/*
 * Makes a platform give way under a player. The first Player collision starts a timer, the shake
 * animation begins after 0.3 s, and 2 s after the same landing the body turns dynamic with the
 * animator off, so it falls. Leaving clears occupancy and the shake, so a new landing starts the
 * timer over.
 */
using UnityEngine;

public class ShakePlatform : MonoBehaviour {
    float time;
    bool occupied =false;
    bool shaking =false;
    float maxTimeDestroy = 2;
    float maxTimeShake = 0.3f;

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {

        if (Time.time - time > maxTimeShake && occupied == true && shaking == false)
        {
            GetComponent<Animator>().SetBool("shake", true);
            shaking = true;
        }
        if (Time.time - time > maxTimeDestroy && occupied == true && shaking == true)
        {

            GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<Animator>().enabled = false;

        }

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Test");
        if (collision.gameObject.transform.tag == "Player" && occupied == false)
        {
            time = Time.time;
            occupied = true;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.transform.tag == "Player")
        {
            occupied = false;
            shaking = false;
            GetComponent<Animator>().SetBool("shake", false);
        }
    }
}
