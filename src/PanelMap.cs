/*
 * Runs the level-select map screen. On start it fits the button grid to the screen shape, makes
 * this object the key receiver, and fills each numbered cell with its stars and lock state from
 * PlayerPrefs. Clicking an open cell picks a number set and a layout from the level number, passes
 * them through Exchange and loads the game scene, while A or Escape goes back home. The click
 * handlers added in init are removed again in OnDisable.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class PanelMap : MonoBehaviour {
    GameObject caller;
    public GameObject buttonTram;
    public GameObject[] buttons;
    public tk2dFontData lockFont;
    public GameObject unlockInstantiate;

    void Start () {
        UIAdjustment ();
        setCurrentGO ();
        init ();
    }
    void UIAdjustment(){
        // When the screen is at least as wide as it is tall, the grid shrinks by half of getOnly's
        // shortfall from 1, so getOnly 0.8 gives adjRate 0.9. That rate is applied to this panel's
        // own scale and the result is written to buttonTram.
        if (UIadaptation.getXY ().x >= UIadaptation.getXY ().y) {
            float adjRate = 1f - (1f - UIadaptation.getOnly ()) / 2f;
            buttonTram.transform.localScale = new Vector3(gameObject.transform.localScale.x*adjRate,gameObject.transform.localScale.y*adjRate,1f);
        } else {
            // On a taller screen the grid keeps its scale, and each button's x position is
            // multiplied by getOnly, pulling the columns closer together.
            for (int i = 0; i <= buttonTram.transform.childCount - 1; i++) {
                Transform t = buttonTram.transform.GetChild(i);
                t.localPosition = new Vector3(t.localPosition.x*UIadaptation.getOnly(),t.localPosition.y,0f);
            }
        }
    }
    void OnDisable(){
        for (int i = 0; i <= buttonTram.transform.childCount-1; i++) {
            buttonTram.transform.GetChild (i).GetComponent<tk2dUIItem> ().OnClickUIItem -= onClick;
            buttonTram.transform.GetChild (i).GetComponent<tk2dUIItem> ().OnClickUIItem -= onDown;
        }
    }
    void setCurrentGO(){
        // The previous key receiver is kept in caller before this object takes its place.
        caller = keyMonitor.getInstance ().CurrentReceiver;
        keyMonitor.getInstance ().CurrentReceiver = gameObject;
    }
    void onKeyCode(KeyCode kc){
        if (kc == KeyCode.A || kc == KeyCode.Escape) {
            onBack ();
        }
    }

    void init () {
        AudioManagerScript.getInstance ().setBGmusic (true, "map");
        // Cells are looked up by the names "1" to childCount, so each child must be named with its
        // 1-based index. A missing name makes FindChild return null, and the next line throws.
        for (int i = 1; i <= buttonTram.transform.childCount; i++) {
            Transform cell = buttonTram.transform.FindChild (i.ToString ());
            cell.GetComponent<tk2dUIItem> ().OnClickUIItem += onClick;
            cell.GetComponent<tk2dUIItem> ().OnClickUIItem += onDown;
            // The label shows the cell's name, which is also the level number, raised by 0.2.
            cell.FindChild ("num").GetComponent<tk2dTextMesh> ().text = cell.gameObject.name;
            cell.FindChild ("num").localPosition += new Vector3 (0, 0.2f, 0);
            int starsNum = -1;
            // Level 1 defaults to 0 stars, so it is always open. Other levels default to -1, which
            // means locked until a star count is saved.
            if (i == 1) {
                starsNum = PlayerPrefs.GetInt ("K_Number"+i.ToString (),0);
            } else {
                starsNum = PlayerPrefs.GetInt ("K_Number"+i.ToString (),-1);
            }
            if (starsNum >= 0) {
                // Markers s1 to sN are shown for N stars, so 2 stars turns on s1 and s2.
                for (int j = 1; j <= starsNum; j++) {
                    cell.FindChild ("s"+j.ToString ()).GetComponent<MeshRenderer> ().enabled = true;
                }
                // A level that was just unlocked resets Exchange.levelUnlock to -1, so its
                // animation plays only once. Its lock stays visible until waitUnlock removes it.
                if (Exchange.levelUnlock == i) {
                    Exchange.levelUnlock = -1;
                    StartCoroutine (waitUnlock (cell));
                } else {
                    cell.FindChild ("lock").gameObject.SetActive (false);
                }
            } else {
                cell.FindChild("lock").gameObject.SetActive(true);
                cell.FindChild("num").GetComponent<tk2dTextMesh> ().font = lockFont;
            }
        }
        GameObject.FindGameObjectWithTag ("Android").GetComponent<AndroidUnityInteraction> ().UTAshowTableScreen (TableScreenEnum.MAP, gameObject, "onPayResult");
    }
    void onBack () {
        AudioManagerScript.getInstance ().playButton ("nor");
        Application.LoadLevel ("home");
    }
    void onDown (tk2dUIItem item) {
        AudioManagerScript.getInstance ().playButton ("nor");
    }
    void onClick(tk2dUIItem item){
        int selectedNum = int.Parse (item.gameObject.name);
        // This repeats init's lock test: a level other than 1 with no saved count ignores the
        // click.
        if (selectedNum != 1) {
            int starsNum = PlayerPrefs.GetInt ("K_Number" + selectedNum.ToString (), -1);
            if (starsNum == -1) {
                return;
            }
        }
        Exchange.levelNum = selectedNum;
        string numStr = string.Empty;
        bool isHidden = false;
        bool hasFakes = false;
        // Each band of six levels picks a ten-number set and its own sound effect: 1–6, 7–12,
        // 13–18 and 19 upward.
        if (Exchange.levelNum <= 6) {
            numStr = "0|1|2|3|4|5|6|7|8|9";
            AudioManagerScript.getInstance ().playEffect (5);
        } else if (Exchange.levelNum >= 7 && Exchange.levelNum <= 12) {
            numStr = "0|2|4|6|8|10|12|14|16|18";
            AudioManagerScript.getInstance ().playEffect (6);
        } else if (Exchange.levelNum >= 13 && Exchange.levelNum <= 18) {
            numStr = "1|3|5|7|9|11|13|15|17|19";
            AudioManagerScript.getInstance ().playEffect (7);
        } else if (Exchange.levelNum >= 19) {
            numStr = "10|20|30|40|50|60|70|80|90|100";
            AudioManagerScript.getInstance ().playEffect (8);
        }
        // Layout cycles every 6 levels within each number set: 1 plain, 2 fakes, 3 plain with the
        // set doubled, 4 fakes doubled, 5 hidden, 0 (levels 6, 12, 18, 24) both hidden and fakes.
        if (Exchange.levelNum % 6 == 1) {
            isHidden = false;
            hasFakes = false;
        } else if (Exchange.levelNum % 6 == 2) {
            isHidden = false;
            hasFakes = true;
        } else if (Exchange.levelNum % 6 == 3) {
            isHidden = false;
            hasFakes = false;
            // Doubling the set gives 20 entries, each value appearing twice.
            numStr = numStr + "|" + numStr;
        } else if (Exchange.levelNum % 6 == 4) {
            isHidden = false;
            hasFakes = true;
            numStr = numStr + "|" + numStr;
        } else if (Exchange.levelNum % 6 == 5) {
            isHidden = true;
            hasFakes = false;
        } else if (Exchange.levelNum % 6 == 0) {
            isHidden = true;
            hasFakes = true;
        }
        Exchange.obs = null;
        // The game scene reads the number array and the isHidden and hasFakes flags from
        // Exchange.obs, in this order.
        Exchange.obs = new object[]{numStr.Split('|'),isHidden,hasFakes};
        Application.LoadLevel ("game");
    }
    IEnumerator waitUnlock(Transform t){
        // After half a second an unlock effect is created at the cell's position and the lock is
        // hidden. The effect removes itself when its sprite animation completes.
        yield return new WaitForSeconds (0.5f);
        GameObject unlock = (GameObject)Instantiate (unlockInstantiate);
        unlock.transform.position = t.position;
        t.FindChild ("lock").gameObject.SetActive (false);
        unlock.GetComponent<tk2dSpriteAnimator> ().AnimationCompleted = delegate(tk2dSpriteAnimator animator,tk2dSpriteAnimationClip clip) {
            Destroy (unlock);
        };
    }
}
