/*
 * Drives a pop-up character. It starts hidden and appears after 3–10 s. While it plays "mouse" for
 * 3 s it can be touched. After that it sinks and hides for 4–8 s, and the cycle repeats. A touch
 * in the window (onDown) cancels the cycle, throws yumi upward while it spins and fades, plays
 * "surprise", sinks and destroys the object. DOScaleZ tweens to 1 act only as timers for their
 * OnComplete callbacks.
 */
using DG.Tweening;
using UnityEngine;

public class Dishu : MonoBehaviour
{
	public GameObject yumi;
	public GameObject body;
	public GameObject an;

	/// <summary>
	/// This is true only during the 3 s "mouse" window; onDown clears it, so a second touch does
	/// nothing.
	/// </summary>
	private bool isCanTouch;

	void Start ()
	{
		gameObject.SetActive(false);
		this.transform.DOScaleZ (1f, 1f).SetDelay(Random.Range(3f, 10f)).OnComplete(() =>{ 
			this.gameObject.SetActive(true);
			init ();
		});
	}
	
	void init(){
		isCanTouch = true;
		an.transform.localPosition = new Vector3 (0f, 0.323f, -0.5f);
		an.GetComponent<tk2dSpriteAnimator> ().Play ("mouse");
		an.SetActive(true);
		
		body.transform.localPosition = new Vector3 (0f, 0.579f, -0.1f);
		body.GetComponent<tk2dSprite> ().SetSprite ("ts1");
		body.SetActive (false);
		an.transform.DOScaleZ(1, 3f).OnComplete(() =>{
			isCanTouch = false;
			body.SetActive(true);
			an.SetActive(false);
			
			body.transform.DOLocalMoveY(-0.9f, 0.4f).SetEase(Ease.InBack).OnComplete(() =>{
				
				if (Random.Range(1, 3) == 10) {
					Destroy (gameObject);
				} else {
					gameObject.SetActive (false);
					this.transform.DOScaleZ (1f, 1f).SetDelay(Random.Range(4f, 8f)).OnComplete (() => { 
						gameObject.SetActive (true);
						init ();
					});
				}
			});
		});
	}
	
	void onDown(){
		if (isCanTouch) {
			isCanTouch = false;
			// Killing these tweens stops the pending timer, so the normal sink-and-hide sequence
			// never runs after a hit.
			body.transform.DOKill (false);
			an.transform.DOKill (false);
			// Detaching yumi lets it keep flying after this object is destroyed at the end of the
			// surprise sequence.
			yumi.transform.parent = null;
			yumi.transform.position = new Vector3 (yumi.transform.position.x, yumi.transform.position.y, 0f);
			// This loop spins forever and ends only when yumi itself is destroyed after the
			// one-second move.
			yumi.transform.DOLocalRotate (new Vector3(0f, 0f, 360f), 0.7f, RotateMode.LocalAxisAdd).SetLoops(-1);
			float elapsed = 0f;
			Color endColor = new Color (1f, 1f, 1f, 0f);
			yumi.SetActive (true);
			yumi.transform.DOMove ((yumi.transform.position + new Vector3(Random.Range(-3f, 3f), Random.Range(3f, 4f), 0f)), 1f).OnUpdate(() =>{
				elapsed += Time.deltaTime;
				// elapsed grows from 0 to about 1 over the 1 s move, fading yumi to transparent.
				yumi.transform.GetComponent<tk2dSprite>().color = Color.Lerp(Color.white, endColor, elapsed);
			}).OnComplete(() =>{
				Destroy (yumi);
			});

			an.transform.localPosition = new Vector3 (0f, 0.6f, -0.5f);
			an.GetComponent<tk2dSpriteAnimator> ().Play ("surprise");
			an.transform.DOScaleZ(1, 1.5f).OnComplete(() =>{
				body.SetActive(true);
				an.SetActive(false);
				
				body.transform.DOLocalMoveY(-0.9f, 0.4f).SetEase(Ease.InBack).OnComplete(() =>{
					Destroy (gameObject);
				});
			});
		}
	}
}
