using UnityEngine;
using UnityEngine.UI;

// Lecteur de musique du bandeau : HeaderController le pilote (Play, PauseMusic, NextMusic, PreviousMusic).
public class GameMusicController : MonoBehaviour
{
    public AudioSource source;
    public AudioSource[] sounds;
    public RawImage imagePlayPauseButton;
    public TextController textMusic;

    public int _currentMusic;
    public bool _isPaused;
}
