/*
 * Moves the player's rabbit in response to taps that PanelTile passes in. receiveInput picks a
 * goal point, walk tweens the parent transform there at a fixed speed and plays a direction clip,
 * and the tween's completion plays the action for the tap kind. A correct pick spawns a flying
 * carrot, destroys the tile and broadcasts onFindOne, which moves the round on. isWaiting is false
 * from arrival until the pick or animal clip finishes, and receiveInput ignores taps during that
 * time.
 */
using UnityEngine;


using DG.Tweening;




public class Rabbit : MonoBehaviour {

	

	public GameObject luoboInstantiate;

	public tk2dSpriteAnimator animator;

	public tk2dSpriteAnimator spit;

	

	private Vector2 currentInput;

	private GameObject targetTile;

	

	private RabbitDirection pickDirection;

	

	bool isWaiting = true;

	

	RabbitDirection walkDirection = RabbitDirection.STOP;

	/// <summary>
	/// Half-width in degrees of the sector around each axis that counts as a straight direction;
	/// angles between 20 and 70 degrees count as diagonal.
	/// </summary>
	float directionValue = 20;

	/// <summary>
	/// Tap kind from PanelTile: land, right, wrong or animal; receiveInput may replace it with
	/// land.
	/// </summary>
	string currentTarget = "null";

	

	/// <summary>
	/// Units per second, because the move tween is speed based.
	/// </summary>
	float walkSpeed = 2.5f;

	

	// Use this for initialization

	void Start () {

		animator.Play("STOP");

	}
	

	private RabbitDirection VectorAngle(Vector2 from ,Vector2 to){

		

		// Arriving in place gives PICK for tiles; walk has no clip for PICK, so it only runs the
		// move tween and its arrival action.
		if(from.Equals(to)){

			if(currentTarget.Equals("land")){

				return RabbitDirection.STOP;

			}else{

				return RabbitDirection.PICK;

			}

		}

		

		Vector2 temp = to - from;

		

		if(temp.x == 0){

			if(temp.y > 0){

				return RabbitDirection.UP;

			}

			else {

				return RabbitDirection.DOWN;

			}

		}

		if(temp.y == 0){

			if(temp.x > 0){

				return RabbitDirection.RIGHT;

			}

			else{

				return RabbitDirection.LEFT;

			}

		}

		

		// Atan gives -90 to 90 degrees from the slope alone, so the quadrant comes from the signs
		// below. Example: (1,1) gives 45, TOP_RIGHT; (-1,1) gives -45, TOP_LEFT; (-2,-0.5) gives
		// about 14, LEFT.
		float angle = Mathf.Atan(temp.y/temp.x) * Mathf.Rad2Deg;

		

		

		if(temp.x > 0 && temp.y > 0){

			if(angle <= directionValue) return RabbitDirection.RIGHT;

			else if(angle > directionValue && angle <= 90 - directionValue) return RabbitDirection.TOP_RIGHT;

			else if(angle > 90-directionValue) return RabbitDirection.UP;

		}else if(temp.x < 0 && temp.y < 0){

			if(angle <= directionValue) return RabbitDirection.LEFT;

			else if(angle > directionValue && angle <= 90 - directionValue) return RabbitDirection.BOTTOM_LEFT;

			else if(angle > 90-directionValue) return RabbitDirection.DOWN;

		}else if(temp.x < 0 && temp.y > 0){

			if(angle >= -directionValue) return RabbitDirection.LEFT;

			else if(angle < -directionValue && angle >=-90 + directionValue) return RabbitDirection.TOP_LEFT;

			else if(angle < -90 + directionValue) return RabbitDirection.UP;

		}else if(temp.x > 0 && temp.y < 0){

			if(angle >= -directionValue) return RabbitDirection.RIGHT;

			else if(angle < -directionValue && angle >= -90 + directionValue) return RabbitDirection.BOTTOM_RIGHT;

			else if(angle < -90+directionValue) return RabbitDirection.DOWN;

		}

		else{

			return RabbitDirection.STOP;

		}

		

		

		

		return RabbitDirection.STOP;

	}

	

	private void walk(RabbitDirection newDirection){

		RabbitDirection preDirection = walkDirection;

		walkDirection = newDirection;

		if(walkDirection == RabbitDirection.STOP){

			animator.Play("STOP");

			return;

		}

		// Stops the old clip only when the direction changes, so a repeated tap in the same
		// direction keeps the clip running.
		if(preDirection != walkDirection){

			animator.Stop();

		}

		

		// Kills any move in progress, so a new tap replaces the old walk and its arrival action.
		this.transform.parent.DOKill ();

		this.transform.parent.DOMove (new Vector3(currentInput.x,currentInput.y,0), walkSpeed).SetSpeedBased(true).OnComplete (

			delegate() {

				animator.Stop();

				if(currentTarget.Equals("land")){

					animator.Play("STOP");

				}else if(currentTarget.Equals("right")){

					

					isWaiting = false;

					// PICK_LEFT means the tile is left of the rabbit; the clip is played at x
					// scale 1 for that side and mirrored for the right.
					if(pickDirection == RabbitDirection.PICK_LEFT){

						animator.transform.localScale = new Vector3(1,1,1);

						animator.Play("PICK");

					}else{

						animator.transform.localScale = new Vector3(-1,1,1);

						animator.Play("PICK");

					}

					

					AudioManagerScript.getInstance().playOut();

					targetTile.GetComponent<TileControl>().onPick();

					

					// The pick clip's animation event performs the pick; clearing the handler
					// inside it makes it run once per pick.
					animator.AnimationEventTriggered = (a,c,i) =>{

						

						spit.transform.position = targetTile.transform.position + new Vector3(0,-0.3f,0);

						spit.PlayFromFrame(1);

						animator.AnimationEventTriggered = null;

						

						

						GameObject luo = (GameObject)Instantiate(luoboInstantiate);

						luo.transform.position = targetTile.transform.position;

						// The tile is destroyed here, after its position has been read for the
						// spit and the carrot.
						Destroy(targetTile);

						

						int play = Random.Range(1,4);

						luo.GetComponent<tk2dSpriteAnimator>().Play("pick" + play);

						if(play == 1){

							luo.transform.DOLocalRotate(new Vector3(0,0,360),0.7f,RotateMode.LocalAxisAdd).SetLoops(-1);

						}else{

							luo.transform.DOLocalRotate(new Vector3(0,0,360),0.7f,RotateMode.LocalAxisAdd).SetLoops(-1);

						}

						

						float elapsed = 0;

						

						Color endColor = new Color(1,1,1,0);

						float r =-1;

						

						// The carrot flies away on the tile's side: 1 to 4 units left for a tile
						// on the left, right otherwise, and 2 to 4 units up.
						if(pickDirection == RabbitDirection.PICK_LEFT){

							r = Random.Range(-4f,-1f);

						}else{

							r = Random.Range(1f,4f);

						}

						

						luo.transform.DOMove(luo.transform.position+new Vector3(r,Random.Range(2f,4f),0),1f).OnUpdate (
							
							delegate() {

							elapsed += Time.deltaTime;

							// Color.Lerp clamps elapsed at 1, so the carrot is fully transparent
							// by the end of the one-second move.
							luo.transform.GetComponent<tk2dSprite>().color = Color.Lerp(Color.white,endColor,elapsed);

						}).OnComplete (
							
							delegate() {

							Destroy(luo);

						});



						// PanelTile's onFindOne removes the found number and may end the round.
						Messenger.Broadcast<string> ("onFindOne", string.Empty);

					};

					

					// isWaiting becomes true again only when the clip completes, so taps during
					// the pick are dropped.
					animator.AnimationCompleted = (a,c) =>
					{

						animator.AnimationCompleted = null;

						isWaiting = true;

						animator.Play("STOP");

					};

					

					

				}else if(currentTarget.Equals("wrong")){

					

					isWaiting = false;

					if(pickDirection == RabbitDirection.PICK_LEFT){

						animator.transform.localScale = new Vector3(1,1,1);

						animator.Play("PICK");

					}else{

						animator.transform.localScale = new Vector3(-1,1,1);

						animator.Play("PICK");

					}

					// A wrong tile plays the sound for its own number and shakes; nothing is
					// removed.
					AudioManagerScript.getInstance().playNumber(targetTile.GetComponent<TileControl>().Num());

					targetTile.GetComponent<TileControl>().onShake();

					animator.AnimationCompleted = (a,c)=>

					{

						animator.AnimationCompleted = null;

						isWaiting = true;

						animator.Play("STOP");

					};



					

				}else if(currentTarget.Equals("animal")){

					isWaiting = false;

					animator.Play();

					animator.AnimationCompleted= (a,c) =>{

						isWaiting = true;

						animator.Play("STOP");

					};

				}

				

				return;

			

			

			});



		if(walkDirection == RabbitDirection.RIGHT){

			animator.transform.localScale = Vector3.one;

			animator.Play(walkDirection.ToString());

		}else if(walkDirection == RabbitDirection.TOP_RIGHT){

			animator.transform.localScale = Vector3.one;

			animator.Play(walkDirection.ToString());

		}else if(walkDirection == RabbitDirection.UP){

			animator.transform.localScale = Vector3.one;

			animator.Play(walkDirection.ToString());

		}else if(walkDirection == RabbitDirection.TOP_LEFT){

			// Left-facing directions reuse the right-facing clips, mirrored by an x scale of -1.
			animator.transform.localScale = new Vector3(-1,1,1);

			animator.Play(RabbitDirection.TOP_RIGHT.ToString());

		}else if(walkDirection == RabbitDirection.LEFT){

			animator.transform.localScale = new Vector3(-1,1,1);

			animator.Play(RabbitDirection.RIGHT.ToString());

		}else if(walkDirection == RabbitDirection.BOTTOM_LEFT){

			animator.transform.localScale = new Vector3(-1,1,1);

			animator.Play(RabbitDirection.BOTTOM_RIGHT.ToString());

		}else if(walkDirection == RabbitDirection.DOWN){

			animator.transform.localScale = Vector3.one;

			animator.Play(walkDirection.ToString());

		}else if(walkDirection == RabbitDirection.BOTTOM_RIGHT){

			animator.transform.localScale = Vector3.one;

			animator.Play(walkDirection.ToString());

			

		}

	}

	

	

	public void receiveInput(Vector3 input,string target,GameObject tile){

		// Taps are dropped only while an arrival action is playing; during a walk they are
		// accepted and redirect the rabbit.
		if(isWaiting == false) return;

		

		

		AudioManagerScript.getInstance().playWalk(); 

		targetTile = tile;

		currentTarget = target;

		if(target.Equals("land")){

			currentInput = Camera.main.ScreenToWorldPoint(input);

		}else{

			// The rabbit stops 0.7 units to the side of the tile, facing it, and 0.35 below it;
			// pickDirection records which side the tile is on.
			if(tile.transform.position.x >= this.transform.position.x){

				pickDirection = RabbitDirection.PICK_RIGHT;

				currentInput = tile.transform.position + new Vector3(-0.7f , -0.35f,0);

			}else{

				pickDirection = RabbitDirection.PICK_LEFT;

				currentInput = tile.transform.position + new Vector3(0.7f , -0.35f,0);

			}

		}

		

		Vector2 v1 = new Vector2(this.transform.parent.position.x,this.transform.parent.position.y);

		

		float distance = Vector2.Distance (currentInput, v1);

		

		// Goals within 2 units are walked to directly; farther ones become a land walk of one unit
		// toward them. Example: a tile 5 units to the right gives a 1-unit step right and no pick,
		// so the player must tap again.
		if(distance <= 2){

			

			walk(VectorAngle(v1,currentInput));

			

		}else{

			

			currentTarget = "land";

			

			Vector2 temp = currentInput - v1;

			temp.Normalize();

			

			currentInput = v1 + temp;

			

			walk(VectorAngle(v1,currentInput));

			

		}

		

	}

	

}
