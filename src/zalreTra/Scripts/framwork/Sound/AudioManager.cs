/*
 * Plays sound clips loaded from Resources through AudioSource components added to this object, and
 * caches each loaded clip by its path. PlayAudio stops everything and plays on the first source,
 * while AddAudio reuses the first idle source or adds a new one, so effects can overlap. The
 * level-up clip is guarded so it cannot start again until its length has passed. An optional
 * callback fires through Invoke after the clip length plus a delay; its target is one shared
 * field, so a later call replaces it for any Invoke still pending.
 */
using UnityEngine;
using System.Collections.Generic;
public class AudioManager : MonoBehaviour {

    /// <summary>
    /// 这是一个Delegate
    /// </summary>
	public delegate void AudioStaticFun();
	private static AudioManager instance_;

    public List<AudioSource> Audios = new List<AudioSource>();

    public Dictionary<string, AudioClip> AudioClips = new Dictionary<string, AudioClip>();

	private const string LevelUpPath = "Audio/Common/LevelUp";
	private bool isLevelUpPlaying  = false;
    private AudioStaticFun staticFun;
	
	/// <summary>
	/// Falls back to attaching a component to the scene object named AudioManager when no instance
	/// has registered itself in Awake, so that object must exist in the scene.
	/// </summary>
	public static AudioManager Instance_
	{
		get
		{
			if ( instance_ == null ) 
			{
				instance_ = GameObject.Find ("AudioManager").AddComponent<AudioManager>();
			}
			return instance_;
		}
		set
		{
			instance_ = value;
		}
	}
	
	void Awake()
	{
        Instance_ = this;
	}

    /// <summary>
    /// 播放语音
    /// </summary>
    /// <param name="path">路径</param>
    /// <param name="isLoop">是否循环</param>
    /// <param name="Volume">音量</param>
    /// <param name="asf">回调接口</param>
    /// <param name="funRunWaitTime">语音播放完毕后延时回调的时间</param>
    public void PlayAudio(string path, bool isLoop = true, float Volume = 1, AudioStaticFun asf = null,float funRunWaitTime=0f)
    {
        if (null == Audios)
            Audios = new List<AudioSource>();
        if (Audios.Count == 0)
            Audios.Add(gameObject.AddComponent<AudioSource>());
		// While the level-up clip is still within its play time, a repeat request is ignored.
		if(path == LevelUpPath)
		{
			if(isLevelUpPlaying)
				return;
		}
        ClearPlayingAudio();
        if (!AudioClips.ContainsKey(path))
        {
            AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
            if (clip == null)
            {
                UtilManager.Log("指定路径未找到音效,路径为:" + path);
                return;
            }
            AudioClips.Add(path, clip);
        }
        if (path == LevelUpPath)
		{
			isLevelUpPlaying = true;
			// SetPlaying clears the guard after one clip length: a 2.5 s clip blocks repeats for
			// 2.5 s.
			Invoke("SetPlaying" ,AudioClips[path].length);
		}
        Audios[0].clip = AudioClips[path];
        Audios[0].loop = isLoop;
        // Volume is halved here and in AddAudio, so a requested 1.0 plays at 0.5.
        Audios[0].volume = Volume/2.0f;

        Audios[0].Play();

        staticFun = asf;		
		
		if(asf==null)
			return;

        //当有回调时，调用回调
        Invoke("RunAudioFinsh", AudioClips[path].length + funRunWaitTime);
		
    }
	
	void SetPlaying()
	{
		isLevelUpPlaying = false;
	}

	
	void RunAudioFinsh()
	{
		if (null != staticFun)
		{
			staticFun();
		}
	}
    public void AddAudio(string path,bool isLoop=true,float Volume=1,AudioStaticFun fun=null,float funRunWaitTime=0f)
	{
        if (null == Audios)
            Audios = new List<AudioSource>();
        if (Audios.Count == 0)
            Audios.Add(gameObject.AddComponent<AudioSource>());
		if(path == LevelUpPath)
		{
			if(isLevelUpPlaying)
				return;
		}
        if (!AudioClips.ContainsKey(path))
        {
            AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
            if (clip == null)
                return;
            AudioClips.Add(path, clip);
        }
		
	    if (path == LevelUpPath)
		{
			isLevelUpPlaying = true;
			Invoke("SetPlaying" ,AudioClips[path].length);
		}
		
		// The first source that is not playing is reused; a new AudioSource is added only when all
		// are busy, so the list grows to the largest number of sounds played at once.
		for (int i = 0; i < Audios.Count; i++)
		{
			if (!Audios[i].isPlaying)
			{
				Audios[i].clip = AudioClips[path];
				Audios[i].loop = isLoop;
                Audios[i].volume = Volume/2.0f;
				
		        Audios[i].Play();
                if (null == fun)
                    return;
                
                staticFun = fun;
                Invoke("RunAudioFinsh", AudioClips[path].length + funRunWaitTime);

				return;
			}
		}
		
		Audios.Add(gameObject.AddComponent<AudioSource>());
		Audios[Audios.Count-1].clip = AudioClips[path];
		Audios[Audios.Count-1].loop = isLoop;
        Audios[Audios.Count-1].volume = Volume/2.0f;
		
		Audios[Audios.Count-1].Play();
		
        staticFun = fun;

        if (null == fun)
            return;
        
        Invoke("RunAudioFinsh", AudioClips[path].length + funRunWaitTime);
	}
	
	public void ClearPlayingAudio()
	{
		for (int i = 0; i < Audios.Count; i++)
		{
			Audios[i].Stop();
			Audios[i].clip = null;
		}
	}
	
	int RepeatIndex = 0;
    /// <summary>
    /// 逐渐减小音量，直至关闭
    /// </summary>
	public void ClearPlayingAudioSlowly()
	{
		RepeatIndex = 0;
		InvokeRepeating("SlowlyClear", 0, 0.5f);
		
		
	}
	
	/// <summary>
	/// Each tick, every 0.5 s, cuts each source's volume by a fifth, so after ten ticks it is about
	/// 0.8^10, roughly 0.11 of the start; the tenth tick then stops and empties every source.
	/// </summary>
	void SlowlyClear()
	{
		RepeatIndex = RepeatIndex + 1;
		for (int i = 0; i < Audios.Count; i++)
		{
			Audios[i].volume = Audios[i].volume - Audios[i].volume/5.0f;
			if (RepeatIndex == 10)
			{
				Audios[i].Stop();
				Audios[i].clip = null;
			}
		}
		
		if (RepeatIndex == 10)
		{
			// CancelInvoke with no argument cancels every Invoke on this component, including
			// pending callbacks and the level-up timer.
			CancelInvoke();
			
		}
		
		
	}
	
	
	
	/// <summary>
	/// Besides stopping sources, empties the clip cache so later plays load again from Resources,
	/// then asks Unity to unload unreferenced assets.
	/// </summary>
	public void ClearAllAudio()
    {
		ClearPlayingAudio();
        AudioClips.Clear();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
	
	/// <summary>
	/// 静音
	/// </summary>
	public void SetMute()
	{
		// Muting disables the AudioListener on this object rather than the sources, so an
		// AudioListener must be attached.
		GetComponent<AudioListener>().enabled = false;
	}
	/// <summary>
	/// 取消静音
	/// </summary>
	public void OpenTheAudio()
	{
		GetComponent<AudioListener>().enabled = true;
	}
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Cancels every pending Invoke (callbacks, level-up timer, slow fade) and resets the level-up
	/// guard before stopping sources, so nothing scheduled earlier fires afterwards.
	/// </summary>
	public void ClearPlayingAudioAndInvoke()
	{
		CancelInvoke();
		isLevelUpPlaying = false;
		ClearPlayingAudio();
	}
}
