/*
 * Plays background music, sound effects and voices through a single scene-persistent component
 * found lazily by Instance. Start preloads the listed BGM and SE ids from Resources and creates
 * one looping music source plus sixteen sources each for effects and voices; the play and stop
 * methods use those sources, so they rely on Start having run. Update reapplies mute and volume
 * every frame from the user options. Clips missing from the caches are loaded on first play from
 * downloaded asset bundles, and skipped when the bundle is not listed or not downloaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {

    protected static SoundManager instance = null;

    private AudioSource BGMsource = null;
    private AudioSource[] SEsources = new AudioSource[16];
    private AudioSource[] VoiceSources = new AudioSource[16];

    public SoundVolume volume = new SoundVolume();

    private Dictionary<int, AudioClip> BGM = new Dictionary<int, AudioClip>();
    private Dictionary<int, AudioClip> SE = new Dictionary<int, AudioClip>(); 
    private Dictionary<int, AudioClip> Voice = new Dictionary<int, AudioClip>(); 
    
    public List<int> BgmResources = new List<int> ();
    public List<int> SeResources = new List<int> ();

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Cached after the first successful search; if none exists the error is logged and
                // null is returned, so the search repeats on the next access.
                instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
                
                if (instance == null)
                {
                    Debug.LogError("SoundManager Instance Error");
                }
            }
            return instance;
        }
    }

    void Start() {
        DontDestroyOnLoad(gameObject);
        // すべてのBGMとSEを指定されているIDは全て読み込む
		for (int i = 0; i < BgmResources.Count; i++) {
			// Duplicate ids in the lists are skipped; the clip path, such as "SoundBGM/bgm_3", is
			// built from the id.
			if (!BGM.ContainsKey (BgmResources [i]))
				BGM.Add (BgmResources [i], (Resources.Load ("SoundBGM/bgm_" + BgmResources [i])) as AudioClip);
		}
		for (int i = 0; i < SeResources.Count; i++) {
			if (!SE.ContainsKey (SeResources [i]))
				SE.Add (SeResources [i], (Resources.Load ("SoundSE/se_" + SeResources [i])) as AudioClip);
		}

		BGMsource = gameObject.AddComponent<AudioSource>();
		BGMsource.loop = true;

        for (int i = 0; i < SEsources.Length; i++)
        { 
            SEsources[i] = gameObject.AddComponent<AudioSource>();
        }
        for (int i = 0; i < VoiceSources.Length; i++)
        {
            VoiceSources[i] = gameObject.AddComponent<AudioSource>();
        }
    }

    void Update() {
        // Mute and volume are reapplied every frame, so changes take effect on the next Update;
        // music and effects are either full volume or silent by the user options, while voices
        // follow volume.Voice.
        BGMsource.mute = volume.Mute;
        foreach (AudioSource se in SEsources)
        {
            se.mute = volume.Mute;
        }
        foreach (AudioSource V in VoiceSources)
        {
            V.mute = volume.Mute;
        }
        // ユーザー設定で音量を変える
        BGMsource.volume = UserModel.myUser.optionBgmOff > 0 ? 0 : 1;

        foreach (AudioSource se in SEsources)
        {
            // ユーザー設定で音量を変える
            se.volume = UserModel.myUser.optionSeOff > 0 ? 0 : 1;
        }
        foreach (AudioSource V in VoiceSources)
        {
            V.volume = volume.Voice;
        }
    }

    public void PlayBGM(int index) {
		// 初回はIDを見てロードする
		if (!BGM.ContainsKey(index)) {
			// ダウンロード対象を見る
			MasterDownloadModel md = MasterDownloadModel.FindByKey("bgm_"+index);
			if (md == null) {
				// マスターデータにない場合は何もしない
				return;
			}
			// ダウンロードしているかチェック
			// なければ何もしない
			if(!md.existsFile) {
				return;
			}
			// Each BGM comes from its own bundle keyed "bgm_" plus the id; Unload(false) frees the
			// bundle but keeps the clip already loaded from it.
			AssetBundle ab = md.LoadAssetBundle();
			BGM.Add(index, ab.mainAsset as AudioClip);
			// ファイルは破棄する
			ab.Unload(false);
		}
        // Requesting the clip already assigned does nothing, so the track keeps playing instead of
        // restarting.
        if (BGMsource.clip == BGM[index])
            return;

        BGMsource.Stop();
        BGMsource.clip = BGM[index];
        BGMsource.Play();
    }
    public void StopBGM()
    {
        BGMsource.Stop();
        BGMsource.clip = null;
    }

    public void PlaySE(int index) {
		// 初回はIDを見てロードする
		if (!SE.ContainsKey(index)) {
			// ダウンロード対象を見る
			MasterDownloadModel md = MasterDownloadModel.FindByKey("se");
			if (md == null) {
				// マスターデータにない場合は何もしない
				return;
			}
			// ダウンロードしているかチェック
			// なければ何もしない
			if(!md.existsFile) {
				return;
			}
			AssetBundle ab = md.LoadAssetBundle();
			// All effects share one "se" bundle and are picked out by the name "se_" plus the id.
			SE.Add(index, ab.Load("se_"+index) as AudioClip);
			// ファイルは破棄する
			ab.Unload(false);
		}
        // Takes the first idle source; when all sixteen are busy the effect is dropped.
        foreach (AudioSource se in SEsources)
        {
            if (!se.isPlaying)
            {
                se.clip = SE[index];
                se.Play();
                return;
            }
        }
    }

    public void StopSE()
    {
        foreach (AudioSource se in SEsources)
        {
            se.Stop();
            se.clip = null;
        }
    }
    public void PlayVoice(int index)
    {
        // Voices are only played from the cache; nothing here loads a missing one.
        if (!Voice.ContainsKey(index))
            return;

        foreach (AudioSource V in VoiceSources)
        {
            if (!V.isPlaying)
            {
                V.clip = Voice[index];
                V.Play();
                return;
            }
        }
    }
    public void StopVoice()
    {
        foreach (AudioSource V in VoiceSources)
        {
            V.Stop();
            V.clip = null;
        }
    }
}

[System.Serializable]
public class SoundVolume {
    public bool Mute = false;
    public float BGM = 1.0f;
    public float Voice = 1.0f;
    public float SE = 1.0f;


    /// <summary>
    /// Restores full volume on all three channels and turns mute off.
    /// </summary>
    public void Init() {
        BGM = 1.0f;
        Voice = 1.0f;
        SE = 1.0f;
        Mute = false;
    }
}
