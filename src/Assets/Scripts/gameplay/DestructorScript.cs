/*
 * Collects all DestructibleDecor-tagged objects at start; destroyOne frees a random remaining one
 * to physics, and once the list is empty it reports the arena destroyed, which reloads the scene.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class DestructorScript : MonoBehaviour {

	/// <summary>
	/// Setting this true triggers exactly one destroyOne on the next frame, then it resets.
	/// </summary>
	public bool testDestroy;
	List<GameObject> decors;
	void Start () {
		decors = GameObject.FindGameObjectsWithTag("DestructibleDecor").ToList<GameObject> ();
		testDestroy = false;
		Debug.Log (decors.Count);
	}
	
	void Update () {
		if (testDestroy) {
			testDestroy = false;
			destroyOne();		
		}
	}

	public void destroyOne(){
		if (decors.Count > 0) {
			System.Random rand = new System.Random ();
			int i=rand.Next (0, decors.Count);
			GameObject decor = decors [i];
			decors.RemoveAt (i);
			decor.GetComponent<Rigidbody2D> ().isKinematic = false;
		} else {
			GameObject.Find ("GameManager").GetComponent<GameManager> ().OnArenaDestroy ();
		}

	}
}
