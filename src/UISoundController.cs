/*
 * Keeps one persistent UI audio object. The first instance adds an AudioSource for short effects
 * and a child "UIMusic" with its own looping music source, then survives scene loads; later copies
 * destroy themselves. Effect clips load from Resources on first request and stay cached in fields.
 * Music can be started, paused, resumed and stopped, and its volume follows RRCore volume changes
 * while the component is enabled. Music plays at 60% of MusicVolume and effects at SoundFxVolume.
 */
using UnityEngine;

public class UISoundController : MonoBehaviour {
	
	
	#region Fields
	private static UISoundController  instance = null;
	
	private AudioClip _navigationSound;
	private AudioClip _selectionSound;
	private AudioClip _extraSound;
	private AudioClip _changeSelectionSound;
	private AudioClip _backSound;
	private AudioClip _purchaseConfirm;
	private AudioClip _overlayClose;
	private AudioClip _cameraShot;
	private AudioClip _sliderChange;
	private AudioClip _installUpgrade;
	private AudioClip _lockedUpgrade;
	private AudioClip _popupApear;
	private AudioClip _acceptSound;
	private AudioClip _cashGain;
	private AudioClip _toggleFx;
	private AudioClip _uniSelectionFx;
	private AudioClip _thumbFx;
	private AudioClip _pointLost;
	private AudioClip _pointCashed;
	
	private GameObject uiMusicGO = null;
	private bool  musicStopped = false;
	private int nbTryPlayMusic = 0;
	
	#endregion
	
	#region MONO_BEHAVIOUR
	void Awake () 
	{
		if(instance == null)
		{
			gameObject.AddComponent("AudioSource");
			uiMusicGO = new GameObject("UIMusic");
			uiMusicGO.transform.parent = transform;
			uiMusicGO.AddComponent("AudioSource");
			
			instance = this;
			// instance is set only here, so GetInstance returns the first controller created.
			DontDestroyOnLoad (gameObject);
		}
		else
		{
			// A duplicate from a later scene removes itself, leaving the first controller in
			// place.
			Destroy(gameObject);
		}
		
		
	}

	protected void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable ties volume updates to the enabled
		// state.
		RRCore.Instance.onVolumeChanged += OnExternalVolumeChanged;
	}

	protected void OnDisable()
	{
		RRCore.Instance.onVolumeChanged -= OnExternalVolumeChanged;
	}

	#endregion

	#region RUN_TIME_METHODS

	public static UISoundController GetInstance()
	{
		return instance;
	}

	public void PlayUIMusic()
	{
		//isn't being played right now
		if(!uiMusicGO.audio.isPlaying)
		{
			// A paused source also reports not playing, so this reloads the clip and restarts it
			// from the beginning rather than resuming.
			loadAudioFileAtPath("Audio/music/ui_music");
		}
	}

	public void loadAudioFileAtPath(string file)
	{
		uiMusicGO.audio.clip = Resources.Load(file,typeof(AudioClip)) as AudioClip;
		uiMusicGO.audio.volume = GAME_SETTINGS.MusicVolume * 0.6f;
		uiMusicGO.audio.loop = true;
		uiMusicGO.audio.Play();
	}

	private void OnExternalVolumeChanged()
	{
		AdjustUIMusicVolume();
	}

	public void AdjustUIMusicVolume()
	{
		// Only a playing source is adjusted; paused or stopped music gets the current volume on
		// its next load.
		if(uiMusicGO && uiMusicGO.audio && uiMusicGO.audio.isPlaying)
		{
			uiMusicGO.audio.volume = GAME_SETTINGS.MusicVolume * 0.6f;
		}
	}

	public void StopUIMusic()
	{
		if(uiMusicGO.audio.isPlaying)
		{
			// musicStopped marks an intentional halt so OnMusicPlayComplete will not restart it;
			// clearing the clip leaves ResumeMusic nothing to play.
			musicStopped = true;
			uiMusicGO.audio.Stop();
			uiMusicGO.audio.clip = null;
		}
	}
	
	public void PauseMusic()
	{
		if(uiMusicGO.audio.isPlaying)
		{
			musicStopped = true;
			uiMusicGO.audio.Pause();
		}
	}
	
	public void ResumeMusic()
	{
		if(uiMusicGO != null && !uiMusicGO.audio.isPlaying)
		{
			musicStopped = false;
			uiMusicGO.audio.Play();
		}
	}

	/// <summary>
	/// Restarts music only if it ended without Stop or Pause; the counter never resets, so this can
	/// happen at most 199 times.
	/// </summary>
	private void OnMusicPlayComplete()
	{
		if(!musicStopped && !uiMusicGO.audio.isPlaying)
		{
			if(++nbTryPlayMusic < 200)
			{
				PlayUIMusic();
			}
		}
	}

	/// <summary>
	/// Each call creates a new looping object that is not tracked here; the caller must stop or
	/// destroy it.
	/// </summary>
	public GameObject PlayRollingSound()
	{
		GameObject rsGO = new GameObject("RollingSound");
		rsGO.AddComponent("AudioSource");
		rsGO.audio.clip = (AudioClip)Resources.Load("Audio/UI/raceresults_points_rolling", typeof(AudioClip));
		rsGO.audio.volume = GAME_SETTINGS.SoundFxVolume;
		rsGO.audio.loop = true;
		rsGO.audio.mute = false;
		rsGO.audio.Play();
		return rsGO;
	}
	
	/// <summary>
	/// Each branch loads its clip once into its field; an id with no branch keeps the last assigned
	/// clip.
	/// </summary>
	public void PlaySoundById(UISound id)
	{
		if(id == UISound.NAVIGATION_SOUND)
		{
			if(_navigationSound == null)
			{
				_navigationSound = (AudioClip)Resources.Load("Audio/UI/ui_click_02", typeof(AudioClip));
			}
			this.audio.clip = _navigationSound;
		}
		else if(id == UISound.SELECTION_SOUND)
		{
			if(_selectionSound == null)
			{
				_selectionSound = (AudioClip)Resources.Load("Audio/UI/ui_click_10", typeof(AudioClip));
			}
			this.audio.clip = _selectionSound;
		}
		else if(id == UISound.EXTRA_SOUND)
		{
			if(_extraSound == null)
			{
				_extraSound = (AudioClip)Resources.Load("Audio/UI/ui_click_08", typeof(AudioClip));
			}
			this.audio.clip = _extraSound;
		}
		else if(id == UISound.CHANGE_SELECTION)
		{
			if(_changeSelectionSound == null)
			{
				_changeSelectionSound = (AudioClip)Resources.Load("Audio/UI/ui_click_changeselection", typeof(AudioClip));
			}
			this.audio.clip = _changeSelectionSound;
		}
		else if(id == UISound.BACK_SOUND)
		{
			if(_backSound == null)
			{
				_backSound = (AudioClip)Resources.Load("Audio/UI/ui_popup_close", typeof(AudioClip));
			}
			this.audio.clip = _backSound;
		}
		else if(id == UISound.PURCHASE_CONFIRM)
		{
			if(_purchaseConfirm == null)
			{
				_purchaseConfirm = (AudioClip)Resources.Load("Audio/UI/ui_confirm_purchase", typeof(AudioClip));
			}
			this.audio.clip = _purchaseConfirm;
		}
		else if(id == UISound.OVERLAY_CLOSE)
		{
			if(_overlayClose == null)
			{
				_overlayClose = (AudioClip)Resources.Load("Audio/UI/ui_click_04", typeof(AudioClip));
			}
			this.audio.clip = _overlayClose;
		}
		else if(id == UISound.CAMERA_SHOT)
		{
			if(_cameraShot == null)
			{
				_cameraShot = (AudioClip)Resources.Load("Audio/UI/camera_shot", typeof(AudioClip));
			}
			this.audio.clip = _cameraShot;
		}
		else if(id == UISound.SLIDER_CHANGE)
		{
			if(_sliderChange == null)
			{
				_sliderChange = (AudioClip)Resources.Load("Audio/UI/ui_click03", typeof(AudioClip));
			}
			this.audio.clip = _sliderChange;
		}
		else if(id == UISound.INSTALL_UPGRADE)
		{
			if(_installUpgrade == null)
			{
				_installUpgrade = (AudioClip)Resources.Load("Audio/UI/ui_swipe_01", typeof(AudioClip));
			}
			this.audio.clip = _installUpgrade;
		}
		else if(id == UISound.LOCKED_UPGRADE)
		{
			if(_lockedUpgrade == null)
			{
				_lockedUpgrade = (AudioClip)Resources.Load("Audio/UI/ui_click_06", typeof(AudioClip));
			}
			this.audio.clip = _lockedUpgrade;
		}
		else if(id == UISound.POPUP_APPEAR)
		{
			if(_popupApear == null)
			{
				_popupApear = (AudioClip)Resources.Load("Audio/UI/ui_popup_appear", typeof(AudioClip));
			}
			this.audio.clip = _popupApear;
		}
		else if(id == UISound.ACCEPT_SOUND)
		{
			if(_acceptSound == null)
			{
				_acceptSound = (AudioClip)Resources.Load("Audio/UI/ui_click_accept", typeof(AudioClip));
			}
			this.audio.clip = _acceptSound;
		}
		else if(id == UISound.CASH_GAIN)
		{
			if(_cashGain == null)
			{
				_cashGain = (AudioClip)Resources.Load("Audio/UI/cash_gain", typeof(AudioClip));
			}
			this.audio.clip = _cashGain;
		}
		else if(id == UISound.TOGGLE_SOUND)
		{
			if(_toggleFx == null)
			{
				_toggleFx = (AudioClip)Resources.Load("Audio/UI/ui_click_01", typeof(AudioClip));
			}
			this.audio.clip = _toggleFx;
		}
		else if(id == UISound.UNI_SELECTION_FX)
		{
			if(_uniSelectionFx == null)
			{
				_uniSelectionFx = (AudioClip)Resources.Load("Audio/UI/ui_click_05", typeof(AudioClip));
			}
			this.audio.clip = _uniSelectionFx;
		}
		else if(id == UISound.THUMBNAIL_FX)
		{
			if(_thumbFx == null)
			{
				_thumbFx = (AudioClip)Resources.Load("Audio/UI/ui_click_03", typeof(AudioClip));
			}
			this.audio.clip = _thumbFx;
		}
		else if(id == UISound.POINT_LOST)
		{
			if(_pointLost == null)
			{
				_pointLost = (AudioClip)Resources.Load("Audio/UI/points_lost", typeof(AudioClip));
			}
			this.audio.clip = _pointLost;
		}
		else if(id == UISound.POINT_ADDED)
		{
			if(_pointCashed == null)
			{
				_pointCashed = (AudioClip)Resources.Load("Audio/UI/points_cashed", typeof(AudioClip));
			}
			this.audio.clip = _pointCashed;
		}
		
		
		// All effects share one source, so a new effect cuts off one still playing.
		this.audio.volume = GAME_SETTINGS.SoundFxVolume;
		this.audio.loop = false;
		this.audio.mute = false;
		this.audio.Play();
	}

	/// <summary>
	/// Only the music source is paused or resumed; effects are unaffected.
	/// </summary>
	public void SetMute(bool isMute)
	{
		if(isMute)
		{
			AudioSourceExtensions.PauseAudio(uiMusicGO.audio);
		}
		else
		{
			AudioSourceExtensions.ResumeAudio(uiMusicGO.audio);
		}
	}
	
	#endregion
}
