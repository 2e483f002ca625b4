/*
 * A Player-tagged collider entering this trigger calls GameManager.gameOver, reloading the scene.
 */
using UnityEngine;

public class VoidFallTrigger : MonoBehaviour {
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().gameOver();
        }
    }
}
