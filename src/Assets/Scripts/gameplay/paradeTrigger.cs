/*
 * When a Weapon-tagged collider enters, flags the weapon owner's PlayerController as hitted, which
 * its next move() turns into a knockback velocity.
 */
using UnityEngine;

public class paradeTrigger : MonoBehaviour
{

    public float bumpForce = 100;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Weapon"))
        {
            Debug.Log("Scale local : " + ( other.transform.parent.localScale.x * bumpForce));
            Debug.Log("Rigid " + other.GetComponentInParent<Rigidbody2D>());
            other.GetComponentInParent<PlayerController>().hitted = true ;
        }
    }

}
