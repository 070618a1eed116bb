using UnityEngine;

/// <summary>
/// Fades this sprite and all child sprites in or out. Child colliders stay off while fading in and
/// from the start of a fade-out.
/// </summary>
public class FadeInOut : MonoBehaviour {
	public float fadeTime = 1.0f;        //フェード時間
	public bool isFadeIn = true;         //フェードインからスタートするか

	public bool isFadeOut = false;       //フェードアウトするか
	private bool isColliderOut = false;
	private float currentRemainTime;										//現在の経過時間
	private SpriteRenderer spRenderer;                                    //オブジェクトのSpriteRenderer格納用
	private Collider2D[] getChildCollider;                           //子オブジェクトのCollider格納用（エフェクトだと複数ある）
	private SpriteRenderer[] spRendererChildren;                     //オブジェクトの子オブジェクトのSpriteRenderer格納用（エフェクトだと複数ある）

	// Use this for initialization
	void Start () {

		currentRemainTime = fadeTime;                          //現在残りタイムを初期化

		spRenderer = GetComponent<SpriteRenderer>();              //オブジェクトのSpriteRenderer格納

		//複数のCollider・SpriteRendererコンポーネントを取得するため、以下の２つの変数を使う
		getChildCollider = GetComponentsInChildren<Collider2D>();                     //子オブジェクトのCollider格納用（エフェクトだと複数ある）
		// GetComponentsInChildren also returns this object's own components, so the root renderer
		// gets its alpha set twice.
		spRendererChildren = GetComponentsInChildren<SpriteRenderer>();               //オブジェクトの子オブジェクトのSpriteRenderer格納用（エフェクトだと複数ある）

		//フェードインにするとき（主に障害物やプレイヤーに必要
		if (isFadeIn == true){

			//オブジェクトのテクスチャ
			Color col = spRenderer.color;     //現在のSpriteRendererの色情報を格納
			col.a = 0;                        //色情報のアルファを見えなくする（０で透明）
			spRenderer.color = col;           //透明になった色をSpriteRendererに代入

			//オブジェクトの下位にある複数のテクスチャ全部を透明にするために、ループさせる
			foreach (var sp in spRendererChildren){
				col = sp.color;               //上記と同じ処理
				col.a = 0;
				sp.color = col;
			}


			//オブジェクトのコライダーを無効にする
			foreach (Collider2D col2 in getChildCollider) {
				col2.enabled = false ;
			}

		}
	}
	
	// Update is called once per frame
	void Update () {
		//フェードインにするとき（主に障害物やプレイヤーに必要
		if (isFadeIn == true){

			//現在残り時間からフレームの経過時間を引き、カウントダウンを行う
			currentRemainTime -= Time.deltaTime;
			if (currentRemainTime <= 0){

				//オブジェクトのコライダーを有効にする
				foreach (Collider2D col2 in getChildCollider) {
					col2.enabled = true ;
				}

				isFadeIn = false;
			}

			//０から１の間に現在の値を入れ、オブジェクトのアルファにフェードイン量（０～１）をかける
			float alpha = 1.0f - (currentRemainTime / fadeTime);
			Color col = spRenderer.color;
			col.a = alpha;
			spRenderer.color = col;

			foreach (var sp in spRendererChildren){
				col = sp.color;
				col.a = alpha;
				sp.color = col;                  //透過度を変更させるだけの処理
			}
			
		}

		//フェードアウトにするとき（主にアイテム取得、プレイヤー死亡時に必要）
		if (isFadeOut == true && isColliderOut == false){

			// isColliderOut makes this setup run once. A fade-in still running stops, and the timer
			// is reset so the fade-out takes the full fadeTime.
			isColliderOut = true;
			isFadeIn = false;

			//フェードアウトをするときに、もとに戻るとフェードインするときの時間と同じになるのでフェードアウト用の時間に再設定
			currentRemainTime = fadeTime;

			//オブジェクトのコライダーを無効にする
			foreach (Collider2D col2 in getChildCollider) {
				col2.enabled = false ;
			}
		}

		if (isFadeOut == true) {

			currentRemainTime -= Time.deltaTime;

			if (currentRemainTime <= 0) {                             //現在残り時間が０になったら終了
				// At the end of a fade-out the object is destroyed, not just hidden.
				Destroy (gameObject);
			} else {
				float alpha = currentRemainTime / fadeTime;        //上とやることは同じ　逆になってるだけ
				Color col = spRenderer.color;
				col.a = alpha;
				spRenderer.color = col;

				foreach (var sp in spRendererChildren){
					col = sp.color;
					col.a = alpha;
					sp.color = col;                                   
				}
			}
		}
	}
}
