// Stand-in for the native video player plugin (not rebuilt): it fetches the file through System.Net
// and plays it in time, one millisecond for each of the file's bytes. Its events are raised from
// Update, as the plugin raises them.
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, PLAYING, PAUSED, STOPPED, END, ERROR }
    public enum MEDIAPLAYER_ERROR { MEDIA_ERROR_NONE, MEDIA_ERROR_IO }
    public enum MEDIA_SCALE { SCALE_X_TO_Y }

    public event Action OnReady;
    public event Action OnVideoFirstFrameReady;
    public event Action<MEDIAPLAYER_ERROR, MEDIAPLAYER_ERROR> OnVideoError;
    public event Action OnEnd;
    public event Action OnResize;

    public GameObject[] m_TargetMaterial;
    public bool m_bFullScreen;
    public bool m_bSupportRockchip;
    public MEDIA_SCALE m_ScaleValue;
    public bool m_bLoop;
    public bool m_bAutoPlay;
    public string m_strFileName;

    private MEDIAPLAYER_STATE _state = MEDIAPLAYER_STATE.NOT_READY;
    private WWW _file;
    private bool _playAsked;
    private bool _firstFrame;
    private float _position;
    private int _duration;
    private float _volume = 1f;

    public void Load(string url)
    {
        _file = new WWW(url);
        _state = MEDIAPLAYER_STATE.NOT_READY;
        _playAsked = _firstFrame = false;
        _position = 0f;
    }

    public void Play()
    {
        if (_file == null) Load(m_strFileName);
        if (_state == MEDIAPLAYER_STATE.NOT_READY) _playAsked = true;
        else if (_state != MEDIAPLAYER_STATE.ERROR) _state = MEDIAPLAYER_STATE.PLAYING;
    }

    void Update()
    {
        if (_state == MEDIAPLAYER_STATE.NOT_READY && _file != null && _file.isDone)
        {
            if (_file.error != null)
            {
                _state = MEDIAPLAYER_STATE.ERROR;
                Debug.Log("MediaPlayerCtrl: " + _file.url + ": " + _file.error);
                if (OnVideoError != null) OnVideoError(MEDIAPLAYER_ERROR.MEDIA_ERROR_IO, MEDIAPLAYER_ERROR.MEDIA_ERROR_NONE);
                return;
            }
            _duration = _file.bytes.Length;
            _state = MEDIAPLAYER_STATE.READY;
            if (OnResize != null) OnResize();
            if (OnReady != null) OnReady();
            if (_playAsked) Play();
        }
        if (_state != MEDIAPLAYER_STATE.PLAYING) return;
        if (!_firstFrame)
        {
            _firstFrame = true;
            if (OnVideoFirstFrameReady != null) OnVideoFirstFrameReady();
        }
        _position = Mathf.MoveTowards(_position, _duration, Time.deltaTime * 1000f);
        if (_position >= _duration)
        {
            _state = MEDIAPLAYER_STATE.END;
            if (OnEnd != null) OnEnd();
        }
    }

    public void Pause() { if (_state == MEDIAPLAYER_STATE.PLAYING) _state = MEDIAPLAYER_STATE.PAUSED; }
    public void Stop() { if (_state != MEDIAPLAYER_STATE.NOT_READY && _state != MEDIAPLAYER_STATE.ERROR) _state = MEDIAPLAYER_STATE.STOPPED; }
    public void SeekTo(int position) { _position = Mathf.Clamp(position, 0f, _duration); }
    public int GetSeekPosition() { return (int)_position; }
    public int GetDuration() { return _duration; }
    public MEDIAPLAYER_STATE GetCurrentState() { return _state; }
    /// <summary>
    /// The volume is only stored and reported back, since no sound plays in this stub.
    /// </summary>
    public void SetVolume(float volume) { _volume = volume; }
    public float GetVolume() { return _volume; }

    public void UnLoad()
    {
        _file = null;
        _state = MEDIAPLAYER_STATE.NOT_READY;
        _position = _duration = 0;
    }

    // No video texture is made here, so there is none to delete.
    public void DeleteVideoTexture() { }
}
