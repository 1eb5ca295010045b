using UnityEngine;

/// <summary>
/// Persistent singleton that holds inspector-set settings: store and Unity Ads IDs, rewarded-video
/// and ad period values, and a testing flag that unlocks all levels. Any later copy is destroyed.
/// </summary>
public class GameConfig : MonoBehaviour
{

	public string androidPackageName;
	public string iosAppID;

	public string unityAndroidID;
	public string unityIosID;

	public int rewardedVideoPeriod;
	public int rewardedVideoAmount;

	public int adPeriod;

	public bool unlockAllLevelForTesting;

	public static GameConfig instance;
		
	private void Awake() {
		if(instance ==null)
		{
			instance = this;
		}else
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
}
