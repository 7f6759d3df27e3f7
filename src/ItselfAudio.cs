/*
 * Plays all of the game's audio. One looping background source switches between map and game
 * music. Short one-shot sounds each get a temporary AudioSource that waitToDestroy removes once
 * its clip has finished. A single effect source plays clips from the 11-slot effects array, which
 * the sound pack fills. That same source carries the "haha" chain: wait 8 s, play a random laugh
 * if the source is idle, and repeat until stopHaha kills the tweens.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

/// <summary>
/// Itself audio.
/// </summary>
public class ItselfAudio : MonoBehaviour
{
	public AudioSource	m_AudioBG;
	public AudioSource	m_AudioEffect;
	public AudioClip	acButtonNormal;
	public AudioClip	acBGMap;
	public AudioClip	acBGGame;
	public AudioClip	acSuccess;
	public AudioClip	acOut;
	public AudioClip	acWalk;
	public AudioClip[]	effects;

	private bool	isLessTime;
	private string	bgType = "map";
	/// <summary>
	/// Start replaces this with a language folder, and receiveNumber appends the requested name to
	/// it when calling Resources.Load.
	/// </summary>
	private string	numberFolder = "KNumber";

	/// <summary>
	/// Selects the number sound folder by system language.
	/// </summary>
	void Start()
	{
		if (Application.systemLanguage.Equals(SystemLanguage.Chinese))
			numberFolder = "KNumber/CN/";
		else
			numberFolder = "KNumber/EN/";
	}
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void receiveBG(bool isOn, string type){
		bgType = type;
		if (isOn) {
			// A track that is already playing is restarted only when the requested clip differs,
			// so repeated calls don't cut the music.
			if (!m_AudioBG.isPlaying){
				if (bgType.Equals("map")){
					m_AudioBG.clip = acBGMap;
				}else{
					m_AudioBG.clip = acBGGame;
				}
				m_AudioBG.Play();
			}else{
				if (bgType.Equals("map")){
					if (m_AudioBG.clip != acBGMap){
						m_AudioBG.Stop();
						m_AudioBG.clip = acBGMap;
						m_AudioBG.Play();
					}
				}else{
					if(m_AudioBG.clip != acBGGame){
						m_AudioBG.Stop();
						m_AudioBG.clip = acBGGame;
						m_AudioBG.Play();
					}
				}
			}
		} else {
				m_AudioBG.Stop();
		}
	}

	public void receiveButton(string type){
		AudioSource source = gameObject.AddComponent<AudioSource>();
		if (type.Equals ("nor")) {
			source.clip = acButtonNormal;
			source.Play();
			StartCoroutine(waitToDestroy(source));
		}else if (type.Equals("purple")){
			source.clip = acButtonNormal;
			// The "purple" sound starts 0.2 s late, so its cleanup also waits the extra 0.2 s.
			source.PlayDelayed(0.2f);
			StartCoroutine(waitToDestroy(source, 0.2f));
		}
	}

	public void receiveNumber(string str){
		Resources.UnloadUnusedAssets ();
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = (AudioClip)Resources.Load (numberFolder + str);
		source.Play();
		StartCoroutine(waitToDestroy(source));
	}

	public void receiveSuccess(){
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = acSuccess;
		source.Play();
		StartCoroutine(waitToDestroy(source));
	}
	
	public void playEffect(int i){
		m_AudioEffect.Stop();
		m_AudioEffect.clip = null;
		// i counts from 1, so playEffect(1) plays effects[0] and the valid range is 1 to 11.
		m_AudioEffect.clip = effects[i-1];
		m_AudioEffect.Play ();
	}

	public void muteEffect(){
		m_AudioEffect.Stop();
		m_AudioEffect.clip = null;
	}
	
	public void setEffectCommon(AssetBundle bundle){
		for (int i = 1; i <= 11; i++){
			// Assets named "1" to "11" fill slots 0 to 10.
			effects[i - 1] = bundle.Load(i + "") as AudioClip;
		} 
	}

	public void setLessTime(bool isLessTime){
		this.isLessTime = isLessTime;
	}

	public void hahaLoop(){
		if (!m_AudioEffect.isPlaying) {
			// With isLessTime set, the laugh is picked from slots 8, 9 and 10; otherwise only from
			// 9 and 10.
			if (isLessTime){
				int rd = Random.Range(1, 4);
				if (rd == 1){
					m_AudioEffect.clip = effects[8];
				}else if (rd == 2){
					m_AudioEffect.clip = effects[9];
				}else if (rd == 3){
					m_AudioEffect.clip = effects[10];
				}
			}else{
				int rd = Random.Range(1, 3);
				if (rd == 1){
					m_AudioEffect.clip = effects[9];
				}else if (rd == 2){
					m_AudioEffect.clip = effects[10];
				}
			}
			m_AudioEffect.loop = false;
			m_AudioEffect.Play ();
			// After the chosen clip's length, playHaha starts the next 8 s wait.
			this.gameObject.transform.DOScaleZ(1f, m_AudioEffect.clip.length).OnComplete(() =>{ 
				playHaha();
			});
		} else {
			// If another effect is still playing, the laugh is skipped and a fresh 8 s wait
			// begins.
			playHaha();		
		}
	}
	
	public void playHaha(){
		// Killing earlier tweens keeps only one haha chain running.
		this.gameObject.transform.DOKill (false);
		this.gameObject.transform.DOScaleZ (1f, 8f).OnStepComplete(() =>{
			hahaLoop();
		});
	}

	public void stopHaha(){
		this.gameObject.transform.DOKill (false);
	}
	
	public void playOut(){
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = acOut;
		source.Play();
		StartCoroutine(waitToDestroy(source));
	}
	
	public void playWalk(){
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = acWalk;
		source.Play ();
		StartCoroutine(waitToDestroy(source));
	}

	IEnumerator waitToDestroy(AudioSource au){
		yield return new WaitForSeconds(au.clip.length);
		au.clip = null;
		Destroy (au);
	}

	IEnumerator waitToDestroy(AudioSource au, float delay){
		yield return new WaitForSeconds(au.clip.length + delay);
		au.clip = null;
		Destroy (au);
	}
}
