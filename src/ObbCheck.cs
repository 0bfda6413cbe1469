using System;
using System.Collections;
using UnityEngine;

#if UNITY_5_6_OR_NEWER
using UnityEngine.SceneManagement;
#endif

public class ObbCheck : MonoBehaviour {

	
	private string expPath;
	private string progress;
	
	public GameObject Loading;

	public GameObject Permission;
	
	#region Android

	private const string STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";

	#endregion

	private static bool NeedSplash = true;
	// Use this for initialization 
	void Start ()
	{ 
		Debug.LogError ("Start ObbCheck");

        int sdkLevel;
		 
        if (!Int32.TryParse( SystemInfo.operatingSystem.Substring(SystemInfo.operatingSystem.IndexOf( "-" ) + 1, 3), out sdkLevel)) sdkLevel = 23;
       
		Debug.LogFormat("[ObbCheck][RequestPermission]SDK Level:"+sdkLevel);

        if (sdkLevel != 23)
		{
			Permission.SetActive(false);
			StartObbCheck();
		}
        else if (PlayerPrefs.GetInt("Permission",0)==1)
        {
            Permission.SetActive(false);
            StartObbCheck();
        }

		if (sdkLevel==23&&PlayerPrefs.GetInt("Permission",0)==0)
		{ 
			Permission.SetActive(true);
		}
		if(Application.isEditor){
			Permission.SetActive(false);
			StartObbCheck();
		}
		Debug.Log ("Start ObbCheck");
	}

	#region Button

	public void StartObbCheck ()
	{
		Instantiate (Loading);
		Permission.SetActive(false);
		int sdkLevel;
		if (!Int32.TryParse( SystemInfo.operatingSystem.Substring(SystemInfo.operatingSystem.IndexOf( "-" ) + 1, 3), out sdkLevel)) sdkLevel = 23;
		Debug.LogFormat("[ObbCheck][RequestPermission]SDK Level:"+sdkLevel);
		if (sdkLevel < 24)
		{
			RequestPermission();
		}
		else
		{
			#if UNITY_5_6_OR_NEWER
			SceneManager.LoadScene(1);
			#else
			Application.LoadLevel(1);
			#endif
		}
	}

	#endregion
	
	private void CheckObb()
	{
		if (GooglePlayDownloader.RunningOnAndroid())
		{
			Debug.Log("Use GooglePlayDownloader only on Android device!====ixsavan.");
			
			expPath = GooglePlayDownloader.GetExpansionFilePath();
			if (expPath == null)
			{
				Debug.Log("[ixsavan]External storage is not available!");
				#if UNITY_5_6_OR_NEWER
				SceneManager.LoadScene(1);
				#else
				Application.LoadLevel(1);
				#endif
			}
			else
			{
				string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
				string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
				Debug.Log("Main = ..." + (mainPath == null ? " NOT AVAILABLE" : mainPath.Substring(expPath.Length)));
				Debug.Log("Patch = ..." + (patchPath == null ? " NOT AVAILABLE" : patchPath.Substring(expPath.Length)));
				if (mainPath == null)
				{
					Debug.Log("[ixsavan]Start Fetch OBBs====");
					GooglePlayDownloader.FetchOBB();
					StartCoroutine(CoroutineLoadLevel());
				}
				else if (patchPath == null)
				{
					//패치는 없는데 메인은 있으니까 다음신을 준비 시켜야 함
					Debug.Log("[ixsavan]patchPath ==null CoroutineLoadLevel");
					StartCoroutine(CoroutineLoadLevel());
				}
				else
				{
					Debug.Log("[ixsavan]No Need Fetch OBBs====");
					#if UNITY_5_6_OR_NEWER
					SceneManager.LoadScene(1);
					#else
					Application.LoadLevel(1);
					#endif
				}
			}
		}
		else
		{
			#if UNITY_5_6_OR_NEWER
			SceneManager.LoadScene(1);
			#else
			Application.LoadLevel(1);
			#endif
		}
	}

	
	protected IEnumerator CoroutineLoadLevel()
	{
		string mainPath;
		do
		{
			yield return new WaitForSeconds(0.1f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			Debug.Log("waiting mainPath "+mainPath);

		} while (mainPath == null);

		string uri = "file://" + mainPath;
		Debug.Log ("[ixsavan]downloading:" + uri);

		WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
		yield return www;
		if (www.error != null) {
			Debug.Log("wwww error " + www.error);
		}
		else{
			Debug.Log("wwww No Error");
		}
		www.Dispose();
		Debug.Log("Application.LoadLevel(1)");
		#if UNITY_5_6_OR_NEWER
		SceneManager.LoadScene(1);
		#else
		Application.LoadLevel(1);
		#endif
		yield return null;
	}

	#region RequestPermission

	public  void RequestPermission()
	{
		Debug.LogFormat("[ObbCheck]Start Unity 69 permission, {0}",SystemInfo.operatingSystem);

		if(!CheckPermissions())
		{
            Debug.LogFormat("shoud permission check");
			AndroidPermissionsManager.RequestPermission(new[] { STORAGE_PERMISSION }, new AndroidPermissionCallback
			(
				grantedPermission =>
				{   
                    PlayerPrefs.SetInt("Permission",1);
					Debug.LogFormat("YES:Permission");
                    
                    int sdkLevel;
                    if (!Int32.TryParse( SystemInfo.operatingSystem.Substring(SystemInfo.operatingSystem.IndexOf( "-" ) + 1, 3), out sdkLevel)) sdkLevel = 23;
                    Debug.LogFormat("[ObbCheck][RequestPermission]SDK Level:"+sdkLevel);

                    if (sdkLevel < 24)
                    {
                        CheckObb();
                    }
                    else
                    {
                        #if UNITY_5_6_OR_NEWER
						SceneManager.LoadScene(1);
						#else
						Application.LoadLevel(1);
						#endif
                    }
				},
				deniedPermission =>
				{
					Debug.LogFormat("NO:Permission");
                    
                    Application.Quit();
					return;
				}
                
            ));
			return;
            
		}
        else{
            CheckObb();
        }
	}

    private static System.Action<string> ads;
	
	private bool CheckPermissions()
	{
		if (Application.platform != RuntimePlatform.Android) return true;

		return AndroidPermissionsManager.IsPermissionGranted(STORAGE_PERMISSION);
	}

	#endregion
}
