/*
 * One interaction window: opening clears validate, other code may set it, and closing reports a
 * win or loss with the passed value to the GameManager object.
 */
using UnityEngine;

public class Interaction {
	public int value;
	public bool validate;
	private bool active;

	public void openInteraction(){
		active = true;
		validate = false;
	}

	public void closeInteraction(int value){
		active = false;
		GameManager gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		if (validate) {
			gameManager.OnInteractionWin (value);
		} else {
			gameManager.OnInteractionLoose (value);
		}
	}

	public bool Active {
		get { return active; }
	}
}
