/*
 * While isMove is set, moves the object's local position back and forth between the start and end
 * points, taking MoveTime seconds for each leg.
 */
using UnityEngine;

public class MoveModifier : MonoBehaviour {
	public float StartPointX;
	public float StartPointY;
	public float EndPointX;
	public float EndPointY;
	public float MoveTime;

	public bool isMove;
	private int direction;
	private float NowTime;

	// Use this for initialization
	void Start () {
		direction = 1;
		NowTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (isMove) {
			NowTime += Time.deltaTime;

			// The overshoot carries into the next leg: with MoveTime 2, NowTime 2.1 reverses the
			// direction and the new leg starts at 0.1.
			if(NowTime >= MoveTime){
				direction *= -1;
				NowTime -= MoveTime;
			}

			if (direction > 0) {
				Vector3 movePos = new Vector3 ((EndPointX - StartPointX) * NowTime / MoveTime + StartPointX, 
				                             (EndPointY - StartPointY) * NowTime / MoveTime + StartPointY, 0);
				this.transform.localPosition = movePos;
			} else {
				Vector3 movePos = new Vector3 ((StartPointX - EndPointX) * NowTime / MoveTime + EndPointX, 
				                             (StartPointY - EndPointY) * NowTime / MoveTime + EndPointY, 0);
				this.transform.localPosition = movePos;			
			}
		}
	}

	private void setMove(){
		isMove = true;
	}
}
