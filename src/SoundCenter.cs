using UnityEngine;

/// <summary>
/// Persistent singleton that plays effects on the shared soundFX source by swapping its clip.
/// Starting one effect cuts off any effect still playing on that source.
/// </summary>
public class SoundCenter : MonoBehaviour {

    public static SoundCenter instance;

    [SerializeField] public AudioSource musicFX;
    [SerializeField] public AudioSource soundFX;

    [SerializeField] public AudioClip gameOverClip;

    [SerializeField] public AudioClip starClip;


    private void Awake() {
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

    public void GameOverSound()
    {
        soundFX.clip  =gameOverClip;
        soundFX.Play();
    }

    public void PlayStarSound()
    {
        soundFX.clip  =starClip;
        soundFX.Play();
    }
}
