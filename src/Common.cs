/*
 * Holds state shared by all scripts: health and bomb counts, the pause flag, PlayerPrefs keys, and
 * Android calls into the current activity.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Common {
	public static string audioKey = "AudioKey";
	public static string rateKey = "RatedKey";
	private static int heath;
	private static int bomb;

	public static bool isPause = false;
	public static string gameOverCount = "GameOverCount";

	public static List<Vector2> elip(Vector2 center, float disX, float disY){
		// The square root is applied to disX, so disX 4 and disY 1 give x from -2 to 2 in 0.1
		// steps, with y = center.y + sqrt(1 - x²/4), which traces only the upper half.
		disX = Mathf.Sqrt (disX);
		List<Vector2> listElip = new List<Vector2> ();
		for (float i = -disX; i <= disX; i += 0.1f) {
			float num = (i * i) / (disX * disX);
			num = 1 - num;
			num = disY * disY * num;
			num = Mathf.Sqrt (num);
			listElip.Add (new Vector2 (i + center.x, num + center.y));
		}
		return listElip;	
	}

	public static void SetHeath(int h){
		// The value is stored shifted by 7 and GetHeath removes the same shift, so SetHeath(10)
		// stores 17 and GetHeath returns 10.
		heath = h + 7;
	}

	public static int GetHeath(){
		return heath - 7;
	}

	public static void SetBomb(int b){
		bomb = b + 4;
	}

	public static int GetBomb(){
		return bomb - 4;
	}

	public static void ChangeAudioVolume(){
		int muteVal = PlayerPrefs.GetInt(audioKey);
		// A stored 0, which GetInt also returns when the key is missing, means sound on; any other
		// value mutes.
		if(muteVal == 0){
			AudioListener.volume = 1; 
		} else {  
			AudioListener.volume = 0;
		}
	}

	public static void OpenRate(){
		if (Application.platform == RuntimePlatform.Android) {
			
			using (var UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (var obj_Activity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					obj_Activity.Call ("OpenRate");
				}
			}
		}
	}
	
	public static void OpenRambo2(){
		if (Application.platform == RuntimePlatform.Android) {
			
			using (var UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (var obj_Activity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					obj_Activity.Call ("OpenRambo2");
				}
			}
		}
	}
}
