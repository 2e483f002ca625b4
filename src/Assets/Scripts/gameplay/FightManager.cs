/*
 * On a Weapon-tagged trigger contact, at most once per 2 seconds, sets this object's damage
 * animator trigger and reports an interaction to GameManager; time starts at 0, so contacts in the
 * first 2 seconds are ignored.
 */
using UnityEngine;

public class FightManager : MonoBehaviour
{
    float time;
    float cooldownTime = 2f;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Weapon")
        {
            if (Time.time - time > cooldownTime)
            {
                time = Time.time;
                Debug.Log("Collision1");
                GetComponent<Animator>().SetTrigger("damage");
                GameObject.Find("GameManager").GetComponent<GameManager>().OnInteractionDetected();
            }
        }
    }

}
