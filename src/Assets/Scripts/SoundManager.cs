/*
 * Keeps one persistent audio object that plays music, ambient loops, sound effects and announcer
 * lines through separate AudioSources, and stores two volume step indexes in PlayerPrefs. Awake
 * makes the first instance the shared Instance and destroys later copies. Start loads the saved
 * steps, writes them back and picks a random starting track. Each volume setting is an index into
 * volSteps, so it is either off or full. Music is scaled by musicFix and ignores the listener
 * volume, while the other sources follow AudioListener.volume. Most one-shot effects share
 * sfxSource, so a new effect cuts off the previous one; explosions, hits and announcements have
 * their own sources.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager Instance = null;
    public AudioSource musicSource, ambientSource, sfxSource, sfxAltSource, sfxExplosionSource, sfxHitsSource, announcerSource;

    [Header("SFX clips")]
    public AudioClip menuMusic;
    public AudioClip menuClick, explosion, gameOverSFX, playerHurt, playerGun, playerHits, playerLaser, playerHeavy, playerElectro, playerMachinegun, powerupPicked, powerupActivated, borderHit, tick, dash;

    public AudioClip[] musicTrack, powerups;

    [Header("Announcer")]
    public AudioClip congrats, gameOver, itemUnlocked, stageUnlocked, newHighscore, prepare, waveDone;

    private int chosenTrack;
    private bool isMute;
    /// <summary>
    /// Volume steps: index 0 is silent and index 1 is full. setMusicVolume and setSfxVolume index
    /// this array, and the display strings turn 1f into "100%" and 0f into "OFF".
    /// </summary>
    private float[] volSteps = { 0f, 1f };
    /// <summary>
    /// Multiplier on music volume only, so at step 1 the music plays at 0.7.
    /// </summary>
    private float musicFix = 0.7f;
    int defaultMusicVolume = 1, defaultSfxVolume = 1;
    int setMusicVolume = 1, setSfxVolume = 1;
    /// <summary>
    /// sfxHit picks one of these three pitches at random for each hit.
    /// </summary>
    float[] hitPitch = {1,  0.975f,  0.985f};

    int vol = 10;

    void Awake()
    {
        // The first instance becomes the shared one; any later copy destroys its own GameObject.
        if (Instance == null) Instance = this;
        else if (Instance != this) Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }

    public void Start()
    {
        Load();
        // Saving right after loading writes the clamped or default steps back, so both keys exist
        // from then on.
        Save();

        musicSource.pitch = 1f;
        AudioListener.volume = volSteps[setSfxVolume];

        // The int overload of Random.Range excludes its upper bound, so with three tracks this
        // yields 0, 1 or 2.
        chosenTrack = UnityEngine.Random.Range(0, musicTrack.Length);  //change the starting track

    }

    public void UpdateVolume()
    {
        if (isMute)
        {
            // Muting must also zero the music and ambient sources directly, because music ignores
            // the listener volume.
            AudioListener.volume = 0f;
            musicSource.volume = 0f;
            ambientSource.volume = 0f;
        }
        else
        {
            AudioListener.volume = volSteps[setSfxVolume];
            // Music volume is the step value times musicFix, for example 1 × 0.7 = 0.7.
            musicSource.volume = volSteps[setMusicVolume] * musicFix;
            ambientSource.volume = volSteps[setSfxVolume];
        }
    }

    public void PauseAudio()
    {
        if (musicSource.isPlaying) musicSource.Pause();
        if (ambientSource.isPlaying) ambientSource.Pause();
    }

    public void UnPauseAudio()
    {
        musicSource.UnPause();
        ambientSource.UnPause();
    }

    public void StopMusic() {
        if (musicSource.isPlaying) musicSource.Stop();
    }

    public void PlayMenuMusic()
    {
        if (ambientSource.isPlaying) ambientSource.Stop();

        if (musicSource.clip != menuMusic)
        {
            musicSource.Stop();
            musicSource.clip = menuMusic;
        }

        // Music ignores AudioListener.volume, which the SFX setting drives, so the two settings
        // stay independent.
        musicSource.ignoreListenerVolume = true;
        if (!musicSource.isPlaying) musicSource.Play();
    }

    public void PlayMusic(AudioClip clip)
    {
        // Starts the ambient loop if it is not already running, then restarts music from the
        // beginning with the given clip, even when it is the same clip.
        PlayAmbient(true);

        musicSource.Stop();
        musicSource.clip = clip;
        musicSource.ignoreListenerVolume = true;
        musicSource.Play();
    }

    public void PlayAmbient(bool status)
    {
        if (status)
        {
            if (!ambientSource.isPlaying) ambientSource.Play();
        }
        else
        {
            if (ambientSource.isPlaying) ambientSource.Stop();
        }
    }

    public void PowerupActivated()
    {
        PlaySfx(powerupActivated);
    }

    public void PlayerHurt()
    {
        PlaySfx(playerHurt);

    }

    public void Dash()
    {
        PlayRandomPitchSfx(dash);
    }

    public void Tick()
    {
        PlayRandomPitchSfx(tick);
    }

    public void BorderHit()
    {
        PlaySfx(borderHit);
    }

    public void PowerupPicked()
    {
        PlaySfx(powerupPicked);
    }

    public void PlayerMachinegun()
    {
        PlayRandomPitchSfx(playerMachinegun);

    }

    public void PlayerGun(int gunID)
    {
        // Maps gun IDs to clips: 13 plays electro, 3 plays laser, 5, 7 and 10 play heavy, and any
        // other ID plays the default gun sound.
        if (gunID == 13) PlayRandomPitchSfx(playerElectro);
        else if (gunID == 3) PlayRandomPitchSfx(playerLaser);
        else if (gunID == 5 || gunID == 7 || gunID == 10) PlayRandomPitchSfx(playerHeavy);
        else PlayRandomPitchSfx(playerGun);

    }

    public void WaveStarts() {
        Debug.Log("Audio Manager: WaveStarts()");
    }

    public void WaveDone() {
        Announce(waveDone);
    }

    public void StageClear() {
		Announce(congrats);
    }

    public void GameOver(){
		Announce(gameOver);
        PlaySfx(gameOverSFX);
    }

    public void StageUnlocked() {
		Announce(stageUnlocked);
    }

    public void ItemUnlocked() {
		Announce(itemUnlocked);
    }

	public void Announce(AudioClip clip) {
		// A new announcement interrupts any line still playing.
		if (announcerSource.isPlaying) announcerSource.Stop();
		announcerSource.clip = clip;
		announcerSource.Play();
	}

	public void PlaySfx(AudioClip clip) {
        if (sfxSource.isPlaying) sfxSource.Stop();
        // Pitch is reset because PlayRandomPitchSfx may have changed it on this shared source.
        sfxSource.pitch = 1f;
        sfxSource.clip = clip;
        sfxSource.Play();
    }

    public void PlayRandomPitchSfx(AudioClip clip)
    {
        if (sfxSource.isPlaying) sfxSource.Stop();
        // The float overload is inclusive, so pitch falls between 0.99 and 1.
        sfxSource.pitch = UnityEngine.Random.Range(0.99f, 1f);
        sfxSource.clip = clip;
        sfxSource.Play();
    }

    public void Reset() {
        musicSource.volume = volSteps[setMusicVolume] * musicFix;
        AudioListener.volume = volSteps[setSfxVolume];
        ambientSource.volume = volSteps[setSfxVolume];

        // Music is stopped first so that PlayMusic() below does not return early on a playing
        // track.
        if (musicSource.isPlaying) musicSource.Stop();

        PlayMusic();
    }

    public void PlayMusic() {
        // The menu clip is stopped so an in-game track replaces it; any other track that is
        // already playing is left alone.
        if (musicSource.clip == menuMusic) musicSource.Stop();
        if (musicSource.isPlaying) return;
        // An out-of-range index falls back to the first track.
        if (chosenTrack >= musicTrack.Length || chosenTrack < 0) chosenTrack = 0;
         PlayMusic(musicTrack[chosenTrack]);
    }

    /// <summary>
    /// Only moves the index; the new track is heard on the next PlayMusic() call.
    /// </summary>
    public void ChangeTrack() {
        chosenTrack++;
        if (chosenTrack >= musicTrack.Length) chosenTrack = 0;
    }

    public void NextTrack(){
        chosenTrack++;
        if (chosenTrack >= musicTrack.Length) chosenTrack = 0;
         PlayMusic(musicTrack[chosenTrack]);
    }

    public void PreviousTrack() {
        chosenTrack--;
        // Wraps backwards: from index 0 with three tracks it goes to 2.
        if (chosenTrack < 0) chosenTrack = musicTrack.Length-1;
         PlayMusic(musicTrack[chosenTrack]);
    }

    public int getMusVol()
    {
        return setMusicVolume;
    }

    public int getSfxVol()
    {
        return setSfxVolume;
    }

    public float getMusVolPercent()
    {
        // Returns the step's value (0 or 1), not a value from 0 to 100.
        return volSteps[setMusicVolume];
    }

    public float getSfxVolPercent()
    {
        return volSteps[setSfxVolume];
    }


    public void MenuClick()
    {
        PlaySfx(menuClick);
    }

    public void sfxExplosion()
    {
        if (sfxExplosionSource.isPlaying) sfxExplosionSource.Stop();
        sfxExplosionSource.pitch = 1f;
        sfxExplosionSource.clip = explosion;
        sfxExplosionSource.Play();
    }

    public void sfxHit()
    {
        if (sfxHitsSource.isPlaying) sfxHitsSource.Stop();
        // Every index from 0 to 2 can be picked because the int overload excludes the upper bound.
        sfxHitsSource.pitch = hitPitch[UnityEngine.Random.Range(0, hitPitch.Length)];
        sfxHitsSource.clip = playerHits;
        sfxHitsSource.Play();
    }

    public void MusicVolume(int suunta)
    {
        // The direction is reduced to -1, 0 or +1; a 0 keeps the step but still saves and plays
        // the click.
        if (suunta < 0) suunta = -1;
        else if (suunta > 0) suunta = 1;

        setMusicVolume += suunta;

        // Wraps around: with two steps, going up from 1 gives 0 and pauses the music, and going
        // down from 0 gives 1.
        if (setMusicVolume >= volSteps.Length)
        {
            setMusicVolume = 0;
            if (musicSource.isPlaying) musicSource.Pause();
        }
        else if (setMusicVolume < 0)
        {
            setMusicVolume = volSteps.Length - 1;
        }

        musicSource.volume = volSteps[setMusicVolume] * musicFix;

        Save();
        // The click plays after the change, so it is heard at the current SFX volume.
        MenuClick();
    }

    public void SFXVolume(int suunta)
    {
        if (suunta < 0) suunta = -1;
        else if (suunta > 0) suunta = 1;

        setSfxVolume += suunta;

        if (setSfxVolume >= volSteps.Length)
        {
            setSfxVolume = 0;
        }
        else if (setSfxVolume < 0)
        {
            setSfxVolume = volSteps.Length - 1;
        }

        // Only the listener volume changes here; ambientSource keeps its volume until UpdateVolume
        // or Reset runs.
        AudioListener.volume = volSteps[setSfxVolume];

        Save();
        MenuClick();
    }

    public string strMusicVolume()
    {
        // Rounds to tenths and scales to a percentage: 1f gives 10, then 100, shown as "100%"; 0f
        // gives 0, shown as "OFF".
        int tmp = (int)Mathf.Round(volSteps[setMusicVolume] * 10);
        tmp = tmp * 10;

        return (tmp > 0) ? tmp + "%" : "OFF";
    }

    public string strSFXVolume()
    {
        int tmp = (int)Mathf.Round(volSteps[setSfxVolume] * 10);
        tmp = tmp * 10;

        return (tmp > 0) ? tmp + "%" : "OFF";
    }

    public void BulletTime(bool status)
    {

        if (status)
        {
            // Slows the music to 0.4 pitch; Start also sets pitch back to 1.
            musicSource.pitch = 0.4f;
        }
        else
        {
            musicSource.pitch = 1f;
        }
    }

    void Save()
    {
        // Load reads these same two keys.
        PlayerPrefs.SetInt("MusicVolStep", setMusicVolume);
        PlayerPrefs.SetInt("SfxVolStep", setSfxVolume);
    }

    void Load()
    {
        if (PlayerPrefs.HasKey("MusicVolStep"))
        {
            setMusicVolume = PlayerPrefs.GetInt("MusicVolStep");
            // Clamping keeps a stored value usable as an index, for example a stored 5 becomes 1.
            setMusicVolume = Mathf.Clamp(setMusicVolume, 0, volSteps.Length - 1);
        }
        else
        {
            setMusicVolume = defaultMusicVolume;
        }

        if (PlayerPrefs.HasKey("SfxVolStep"))
        {
            setSfxVolume = PlayerPrefs.GetInt("SfxVolStep");
            setSfxVolume = Mathf.Clamp(setSfxVolume, 0, volSteps.Length - 1);
        }
        else
        {
            setSfxVolume = defaultSfxVolume;
        }


        // Applies the loaded steps right away, before Start's own volume call.
        AudioListener.volume = volSteps[setSfxVolume];
        musicSource.volume = volSteps[setMusicVolume] * musicFix;
    }

    public void Delete()
    {
    }
}
