/*
 * Singleton that looks up the object tagged "locker" when its static instance is created, and uses
 * that object's BoxCollider enabled flag as the lock state; it reports unlocked when no locker was
 * found.
 */
using UnityEngine;




public class LockScreen {



	//default locker

	GameObject locker;



	private LockScreen(){

		locker = GameObject.FindGameObjectWithTag ("locker");

	}

	private static LockScreen ls = new LockScreen ();

	public static LockScreen getInstance(){

		return ls;

	}



	public void lockAll(){

		if (locker != null) {

			locker.GetComponent<BoxCollider> ().enabled = true;

		}

	}



	public void unlockAll(){

		if (locker != null) {

			locker.GetComponent<BoxCollider> ().enabled = false;

		}

	}



	public bool isLocking(){

		if (locker != null && locker.GetComponent<BoxCollider> ().enabled) {

			return true;

		} else

			return false;

	}

}
