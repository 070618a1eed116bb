/*
 * A trigger area: for any 2D collider entering, it plays a sound and spawns the hit effect at the
 * collider's position. When isDamage is set, it lowers life through MainProgram using
 * Attack.chara_num. It then destroys the intruding object.
 */
using UnityEngine;

public class LifeHitArea : MonoBehaviour {
	public GameObject hit;//攻撃時のエフェクト
	private GameObject gamemanager;
	private MainProgram damagescript;
	public AudioClip audioClip1; //音源
	private AudioSource audioSource1;

	public bool isDamage=true;//敵（青線）にあたるかどうか

	void Start () {
		gamemanager = GameObject.Find("GameManager");

		audioSource1 = GetComponent<AudioSource>();
		audioSource1.clip = audioClip1;
	}

	void OnTriggerEnter2D(Collider2D c){

		audioSource1.PlayOneShot(audioClip1);
		Instantiate(hit,c.transform.position,c.transform.rotation);//エフェクトを生成

		if (isDamage) {
			damagescript = gamemanager.GetComponent<MainProgram> ();
			damagescript.change_life (c.GetComponent<Attack> ().chara_num); //ライフを減らす
		}

		Destroy (c.gameObject); //突進してきているものを消す
	}
}
