/*
 * On Weapon-tagged contact, takes one health from the parent PlayerController, at most once per
 * second; time starts at 0, so contacts in the first second are ignored.
 */
using UnityEngine;

public class triggerDammage : MonoBehaviour
{
    float time;
    float cooldownTime = 1f;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Weapon")
        {
            if (Time.time - time > cooldownTime)
            {
                time = Time.time;
                Debug.Log("Touch Dammange");
                GetComponentInParent<PlayerController>().health--;
                Debug.Log("Touch Dammange health:" + GetComponentInParent<PlayerController>().health);
            }
        }
    }
}
