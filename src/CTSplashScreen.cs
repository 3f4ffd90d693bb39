/*
 * Splash-scene controller that moves the app on to the ForwardStart scene. It also has a helper
 * that activates Google Play Games and starts platform sign-in unless a saved flag says to skip
 * it. Start loads the next scene directly and sets authenticateDone. LoadMainMenu is the gated
 * alternative: it holds the async load until authentication is done, loading reaches 0.9 and the
 * savedTime delay has passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine.SceneManagement;

public class CTSplashScreen : MonoBehaviour {

	AsyncOperation ao;
	float savedTime;
	bool authenticateDone;
	
	[SerializeField]
	Image loadSword;
	
	void Start(){
		savedTime = Time.time + 1.3f;

		Debug.Log("savedTime: " + savedTime);
		SceneManager.LoadScene("ForwardStart");
		authenticateDone = true;
	}
	
	IEnumerator LoadMainMenu() {
		ao = SceneManager.LoadSceneAsync("ForwardStart");
		ao.allowSceneActivation = false;
		while (!ao.isDone){
			loadSword.fillAmount = ao.progress;
			// While allowSceneActivation is false, Unity stops async progress at 0.9, so 0.9 means
			// fully loaded and waiting.
			if (authenticateDone && ao.progress >= 0.9f && savedTime < Time.time){
				ao.allowSceneActivation = true;
			}
			yield return null;
		}
	}
	
	
	public void StartSocialAPIs (){
		GooglePlayGames.PlayGamesPlatform.Activate();
		
		if (File.Exists(Application.persistentDataPath + "/playerInfo.dat")){
			try{
				BinaryFormatter bf = new BinaryFormatter();			
				FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
				playerInfo info = (playerInfo)bf.Deserialize(file);
				file.Close();
				
				if (!info.skipAuthentication){
					UnityEngine.Social.localUser.Authenticate (ProcessAuthentication);
				}else {
					authenticateDone = true;
				}
			}catch (System.Exception x){
				// An unreadable or broken save file falls back to normal sign-in instead of
				// stopping the flow.
				Debug.Log(x.Message);
				UnityEngine.Social.localUser.Authenticate (ProcessAuthentication);
			}
		}else{
			UnityEngine.Social.localUser.Authenticate (ProcessAuthentication);
		}
	}
	
	
	// This function gets called when Authenticate completes
	void ProcessAuthentication (bool success) {
		authenticateDone = true;
	}
}
