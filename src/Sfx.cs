/*
 * Plays one-shot sounds from a pool of reusable audio objects and manages looping music tracks
 * that cross-fade. Sfx.Play resolves a clip name, takes a SfxInstance from the shared pool, sets
 * its volume from a per-name table and starts it. The instance frees itself back to the pool when
 * a real-time tween lasting twice the clip length completes, or when Stop is called. Each music id
 * gets one source, kept in a dictionary, and PlayMusic fades the requested track up while fading
 * the others out.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SfxInstance : ISession{

	public GameObject go;
	public AudioSource audioSource;
	public ObjectPool<SfxInstance> pool;
	private float tweenFloat;
	private Tween tween;

	/// <summary>
	/// The object hangs under the main camera, with equal min and max distance of 32 and Doppler
	/// turned off.
	/// </summary>
	public void Init(){
		go = new GameObject("sfx");
		go.transform.parent = Camera.main.transform;
		audioSource =  go.AddComponent<AudioSource>();
		audioSource.minDistance = 32f;
		audioSource.maxDistance = 32f;
		audioSource.volume = 1f;
		audioSource.dopplerLevel = 0f;
	}

	public void Reset(){
		audioSource.Stop();
		go.name = "reset";
	}

	public void Play(Vector3 pos, AudioClip clip){
		go.name = "busy";
		go.transform.position = pos;
		audioSource.clip = clip;
		audioSource.Play();
		tweenFloat = 0;
		// The tween only times the sound, and SetUpdate(true) makes it run on unscaled time, so
		// freeing still happens during a pause; a 0.4 s clip is freed after 0.8 s.
		tween = DOTween.To(()=>tweenFloat, x=> tweenFloat = x, 1, clip.length*2).SetUpdate(true).OnComplete(OnComplete);
	}

	public float volume{
		get{
			return audioSource.volume;
		}
		set{
			audioSource.volume = value;
		}
	}

	/// <summary>
	/// Killing the tween first keeps its OnComplete from firing later, so OnComplete runs here once
	/// and the instance is freed only once.
	/// </summary>
	public void Stop(){
		tween.Kill();
		audioSource.Stop();
		OnComplete();
	}

	void OnComplete(){
		audioSource.Stop();
		go.name = "free";
		pool.Free(this);
	}

}

public class Sfx : MonoBehaviour{

	/// <summary>
	/// CreateInstance gives each pooled instance a reference back to this pool so it can free
	/// itself.
	/// </summary>
	public static ObjectPool<SfxInstance> pool = new ObjectPool<SfxInstance>(24, CreateInstance);
	/// <summary>
	/// Names missing here play at volume 1, and entries set to 0 play silently.
	/// </summary>
	private static Dictionary<string, float> dictVolumes = new Dictionary<string, float>{
		{"sfxGameBounce", 1},
		{"sfxGameExplosion", 1},
		{"sfxGameShoot", 1},
		{"sfxGameTimeout", 1},
		{"sfxGamePickup", 1},
		{"sfxGameScoreUp", 0},
		{"sfxGameStart", 0},
		{"sfxGamePad0", 1},
		{"sfxGamePad1", 0.95f},
		{"sfxGamePad2", 0.9f},
		{"sfxGamePad3", 0.85f},
		{"sfxGamePad4", 0.8f},
		{"sfxGamePad5", 0.75f},
		{"sfxGamePad6", 0.7f},
		{"sfxGamePad7", 0.6f},
		{"sfxGameOver", 0},
		{"sfxUiReward", 0.6f}
	};
	private static Dictionary<string, AudioSource> dictionaryMusic = new Dictionary<string, AudioSource>();

	private static SfxInstance CreateInstance(){
		return new SfxInstance{pool = pool};
	}

	public static SfxInstance Play(params string[] args){
		return Play(Vector3.zero, args);
	}

	/// <summary>
	/// A single argument may hold a comma-separated list. Spaces are stripped and one name is
	/// picked at random, so "a, b" plays a or b.
	/// </summary>
	public static SfxInstance Play(Vector3 pos, params string[] args){

		if(args.Length == 1 && args[0] != null){
			args[0] = args[0].Replace(" ", string.Empty);
			if(args[0].Contains(",")){
				args = args[0].Split(',');
			}
		}
		string k = args[Random.Range(0, args.Length)];

		return Play(pos, k, 1);
	}

	public static SfxInstance Play(Vector3 pos, string id, float volume){
		if(id != string.Empty){
			// Positions within 0.5 of the origin, including the default zero, play at the camera;
			// other positions keep x and z but take the camera's height.
			if(pos.magnitude <= 0.5f){
				pos = Camera.main.transform.position;
			}else{
				pos = new Vector3(pos.x, Camera.main.transform.position.y, pos.z);
			}

			// If the pool yields null, nothing plays and null is returned.
			SfxInstance sfx = pool.Get();

			if(sfx != null){
				if(dictVolumes.ContainsKey(id)){
					sfx.volume = dictVolumes[id];
				}else{
					sfx.volume = 1;
				}
				sfx.Play(pos, Resources.Load(id) as AudioClip);

				return sfx;
			}
		}
		return null;
	}

	public static void PlayMusic(string id, bool loop = true, bool restart = false){

		AudioSource audioSource;

		// The first request for an id creates a looping source at volume 0 and starts it; later
		// calls reuse that source.
		if(!dictionaryMusic.ContainsKey(id)){
			GameObject goMusic = new GameObject("music");
			goMusic.transform.parent = Camera.main.transform;
			goMusic.transform.localPosition = Vector3.zero;
			audioSource =  goMusic.AddComponent<AudioSource>();
			audioSource.minDistance = 32f;
			audioSource.maxDistance = 32f;
			audioSource.volume = 0;
			audioSource.dopplerLevel = 0f;
			audioSource.clip = Resources.Load(id) as AudioClip;
			audioSource.loop = true;
			audioSource.Play();
			dictionaryMusic.Add(id, audioSource);
		}else{
			audioSource = dictionaryMusic[id];
		}

		// A track already playing above volume 0 is left as is, so repeated calls neither restart
		// it nor change its loop setting.
		if(audioSource.isPlaying && audioSource.volume != 0 ){
			return;
		}

		audioSource.loop = loop;

		if(restart){
			audioSource.Stop();
			audioSource.Play();
		}

		float volumeDuration = 0.6f;
		// Over 0.6 s of unscaled time this track fades to 1 and every other registered track fades
		// to 0.
		foreach(KeyValuePair<string, AudioSource> kvp in dictionaryMusic){
			if(kvp.Value == audioSource){
				if(kvp.Value.volume < 1){
					kvp.Value.DOFade(1, volumeDuration).SetUpdate(true);
				}
			}else{
				if(kvp.Value.volume > 0){
					kvp.Value.DOFade(0, volumeDuration).SetUpdate(true);
				}
			}
		}
	}

	/// <summary>
	/// Sources are only silenced, not stopped, so a later PlayMusic for the same id passes the
	/// check above and fades back in.
	/// </summary>
	public static void StopMusic(float timeFade = 0){
		foreach(KeyValuePair<string, AudioSource> kvp in dictionaryMusic){
			if(timeFade > 0){
				kvp.Value.DOFade(0, timeFade).SetUpdate(true);
			}else{
				kvp.Value.volume = 0;
			}
		}
	}
}
