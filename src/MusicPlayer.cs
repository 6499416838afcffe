/*
 * Plays looping background music through two AudioSources on this object. When a new track starts
 * it crossfades from one source to the other, and when stopped it fades out. StartMusic loads a
 * clip through SoundsManager and runs the first crossfade step. Update then calls Changing each
 * frame while isChanging is set, and StopMusic while needStop is set. The volume setting, the
 * on/off switch and both fades share index, sourcesVolume and the flags, so any one of them can
 * cancel or finish another. Awake must run first, because it creates the sources and several
 * members index them without a null check.
 */
using UnityEngine;


public class MusicPlayer : MonoBehaviour
{
    /// <summary>
    /// Two sources: the current one is sources[index] and the other is sources[1 - index], which is
    /// the one that gets faded out.
    /// </summary>
    private AudioSource[] sources = null;
    /// <summary>
    /// Per-source start volumes for the current fade. While music is off, these are the volumes
    /// that turning it back on will restore.
    /// </summary>
    private float[] sourcesVolume = null;
    private bool musicOn;

    /// <summary>
    /// Set in Awake; if several players wake, the last one wins.
    /// </summary>
    private static MusicPlayer instance = null;
    /// <summary>
    /// Always 0 or 1, and each new track flips it.
    /// </summary>
    private int index = 0;

    private float musicVolume = 0;
    private float volumeStep;
    /// <summary>
    /// Seconds a crossfade or fade-out takes; the ChangingTime setter keeps it above zero.
    /// </summary>
    private float changingTime = 2f;
    private float currentChangingTime = 0;
    private bool isChanging = false;
    private bool needVolumeUpdate = false;
    private bool needStop = false;


    /// <summary>
    /// Sets needVolumeUpdate first, so that if it has to bail out during a fade or before Awake,
    /// Update retries it every frame until it gets through. With music off it only records the
    /// volume for MusicOn to restore later; otherwise it writes the volume straight to both
    /// sources.
    /// </summary>
    private void UpdateVolume() {
        needVolumeUpdate = true;
        if (isChanging || sources == null || sourcesVolume == null) {
            return;
        }
        if (!musicOn) {
            for(int i = 0; i < sourcesVolume.Length; i++) {
                sourcesVolume[i] = musicVolume;
            }
            needVolumeUpdate = false;
            return;
        }
        foreach (AudioSource source in sources) {
            source.volume = musicVolume;
        }
        needVolumeUpdate = false;
    }

    /// <summary>
    /// Clip queued by StartMusic; Changing consumes it and clears it on its next call.
    /// </summary>
    private AudioClip newMusic;
    /// <summary>
    /// One step of a crossfade, called once by StartMusic and then from Update every frame while
    /// isChanging holds.
    /// </summary>
    private void Changing() {
        isChanging = true;
        // A new crossfade cancels any fade-out that StopMusic has under way.
        needStop = false;
        if (newMusic != null) {
            // The silent source takes the new clip, so the track that was playing becomes the one
            // that fades out.
            index = 1 - index;
            currentChangingTime = 0;
            sources[index].clip = newMusic;
            sources[index].volume = 0;
            sources[index].Play();
            newMusic = null;
            // Snapshots the start volumes, so a fade interrupted by a new track resumes from
            // wherever the sources were.
            for(int i = 0; i < sourcesVolume.Length; i++) {
                sourcesVolume[i] = sources[i].volume;
            }
        }
        // With music off nothing is audible, so the fade is skipped: the snapshot is set to the
        // end state for MusicOn to restore, and the old track is stopped.
        if (!musicOn) {
            sourcesVolume[index] = musicVolume;
            sourcesVolume[1 - index] = 0;
            sources[1 - index].Stop();
            isChanging = false;
            needVolumeUpdate = false;
            return;
        }
        // The end test uses exact float equality and runs before this frame's step, so the final
        // Lerp at t = 1 is only noticed on the following call.
        if (sources[index].volume == musicVolume && sources[1 - index].volume == 0) {
            sources[1 - index].Stop();
            isChanging = false;
        }
        // Falls back to fixedDeltaTime when deltaTime reads 0, so the fade timer still advances.
        currentChangingTime += (Time.deltaTime == 0) ? Time.fixedDeltaTime : Time.deltaTime;
        // Example with changingTime 2 and musicVolume 1: 0.5 s after switching from a full-volume
        // track, t = 0.25, so the new source is at 0.25 and the old one at 0.75.
        sources[index].volume = Mathf.Lerp(sourcesVolume[index], musicVolume, Mathf.Min(1, currentChangingTime / changingTime));
        sources[1 - index].volume = Mathf.Lerp(sourcesVolume[1 - index], 0, Mathf.Min(1, currentChangingTime / changingTime));
    }
    
    //==========================================================================
    #region Public Access

    public float PlayingTime
    {
        get 
        {
            if (sources != null)
            {
                // Playback position of the current source, or -1 before Awake has created the
                // sources.
                return sources[index].time;
            }
            return -1;
        }
    }

        
    public float MusicVolume
    { // используется панелькой FacebookPanel
        get {
            return musicVolume;
        }
        // Clamps to 0..1 (1.5 becomes 1), saves the value under Music_Volume in PlayerPrefs, then
        // applies it through UpdateVolume.
        set {
            if(value > 1) {
                value = 1;
            }
            if(value < 0) {
                value = 0;
            }
            PlayerPrefs.SetFloat("Music_Volume", value);
            musicVolume = value;
            UpdateVolume();
        }
    }
    public float ChangingTime
    { // используется панелькой FacebookPanel
        get {
            return changingTime;
        }
        // Zero or negative values are ignored, which keeps the divisions in Changing and StopMusic
        // away from zero.
        set {
            if (value > 0) {
                changingTime = value;
            }
        }
    }
    
    public static MusicPlayer Instance
    { // Используется MenuManager
        get {
            return instance;
        }
    }

    /// <summary>
    /// Switches to the named clip with a crossfade. An unknown name gives a null clip from
    /// SoundsManager, and Changing then runs without switching tracks.
    /// </summary>
    public void StartMusic(string musicName)
    {
        newMusic = SoundsManager.Instance[musicName];
        Changing();
    }

    /// <summary>
    /// With force, both sources stop at once. Otherwise it runs one fade-out step, and Update calls
    /// it again each frame while needStop holds.
    /// </summary>
    public void StopMusic(bool force = false)
    {
        if (force) {
            foreach (AudioSource source in sources) {
                source.Stop();
            }
            return;
        }
        // Only the first call of a fade-out resets the timer, cancels any crossfade and snapshots
        // the start volumes.
        if(!needStop) {
            currentChangingTime = 0;
            isChanging = false;
            for (int i = 0; i < sourcesVolume.Length; i++) {
                sourcesVolume[i] = sources[i].volume;
            }
        }
        needStop = true;
        currentChangingTime += (Time.deltaTime == 0) ? Time.fixedDeltaTime : Time.deltaTime;
        for (int i = 0; i < sources.Length; i++) {
            if (sources[i].volume > 0) {
                // Mathf.Lerp clamps t to 0..1, so volumes settle at 0 once changingTime has
                // passed; a source already at 0 is stopped instead.
                sources[i].volume = Mathf.Lerp(sourcesVolume[i], 0, currentChangingTime / changingTime);
            }
            else {
                sources[i].Stop();
            }
        }
        // The fade-out ends when the current source reaches zero volume.
        if(sources[index].volume == 0) {
            needStop = false;
        }
    }

    public string CurrentMusic
    {
        get {
            // Empty string while the current source has no clip.
            if (sources[index].clip == null) {
                return string.Empty;
            }
            return sources[index].clip.name;
        }
    }

    /// <summary>
    /// Turning music off saves current volumes and silences both sources; turning it back on
    /// restores them. Any fade in progress is finished at once.
    /// </summary>
    public bool MusicOn
    { // Используется GameManagerPanel
        get {
            return musicOn;
        }
        set {
            musicOn = value;
            // Any crossfade is jumped straight to its end state before the on/off switch is
            // applied.
            if (isChanging && sources != null) {
                sources[1 - index].Stop();
                sources[1 - index].volume = 0;
                sources[index].volume = musicVolume;
            }
            isChanging = false;
            needVolumeUpdate = false;
            PlayerPrefs.SetInt("Music_On", (value) ? 1 : 0);
            if(sources == null || sourcesVolume == null) {
                return;
            }
            // Turning music on restores the volumes in sourcesVolume, which UpdateVolume and
            // Changing keep up to date while music is off.
            if (value) {
                sources[index].volume = sourcesVolume[index];
                sources[1 - index].volume = sourcesVolume[1 - index];
            } else {
                sourcesVolume[index] = sources[index].volume;
                sources[index].volume = 0;
                sourcesVolume[1 - index] = sources[1 - index].volume;
                sources[1 - index].volume = 0;
            }
        }
    }
    #endregion
    //==========================================================================
    protected void Update()
    {
        // Order each frame: pending volume change first, then one crossfade step, then one
        // fade-out step.
        if(needVolumeUpdate) {
            UpdateVolume();
        }
        if(isChanging) {
            Changing();
        }
        if(needStop) {
            StopMusic();
        }

        // While the time scale is 0, both sources have their pitch reset to 1 every frame.
        if(Time.timeScale == 0) {
            foreach(AudioSource source in sources) {
                source.pitch = 1;
            }
        }
    }

    /// <summary>
    /// Creates the two sources and applies the stored on/off switch. Volume is set to 1 through
    /// MusicVolume, which also writes 1 into PlayerPrefs.
    /// </summary>
    protected void Awake()
    {
        instance = this;

        // Создание канала вывода звука с музыкой
        sources = new AudioSource[2];
        sources[index] = gameObject.AddComponent<AudioSource>();
        sources[1 - index] = gameObject.AddComponent<AudioSource>();
        sourcesVolume = new float[sources.Length];

        MusicVolume = 1f;

        foreach (AudioSource source in sources)
        {
            // музыка должна быть независима от громкости эффектов
            source.ignoreListenerVolume = true;
            source.playOnAwake = false;
            source.loop = true;
            source.volume = MusicVolume;
        }

        // Если настройка звука музыки ещё не была инициализирована, включаем музыку
        MusicOn = ((PlayerPrefs.GetInt("Music_On", 1) != 0) ? true : false);
    }
}
