/*
 * Destroys every object that leaves this trigger, and money clones first add their money_num to
 * the total through MainProgram.change_money.
 */
using UnityEngine;

public class OutArea : MonoBehaviour {

	GameObject main;

	// Use this for initialization
	void Start () {
		main = GameObject.Find ("GameManager");
	}

	void OnTriggerExit2D(Collider2D c) {
		if(c.gameObject.name == "money(Clone)"){
			main.GetComponent<MainProgram>().change_money(main.GetComponent<MainProgram>().dc.data.money + c.GetComponent<Money>().money_num);
		}
		Destroy (c.gameObject);

	}
}
