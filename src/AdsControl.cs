/*
 * Keeps one persistent ad controller that shows interstitial ads when the displayads preference is
 * 1, and draws a game-over offer screen with buttons for video, rating, sharing and a power
 * upgrade. State moves through PlayerPrefs keys: FixedUpdate polls displayads, while button
 * handlers and the video callback write userrated, powerupgradedone and upgradepower. OnGUI draws
 * only while gameover is true, in a 2048 by 1536 design space scaled to the screen. The back
 * button shows a timed Congratulations label when a reward preference is already set.
 */
using UnityEngine;
using System.Collections;

public class AdsControl : MonoBehaviour
{
    private static AdsControl _instance;
    public GUIStyle specilaoffer;
    public float originalWid = 2048f;
    public float originalHeig = 1536f;
    public GUIStyle backbutton;
    public GUIStyle showvideo;
    public GUIStyle rateus;
    public GUIStyle shareus;
    public GUIStyle textstyle;
	public GUIStyle healthstyle;
    private Vector3 scale;
    public int x1;
    public int y1;
    public int x2;
    public int y2;
    public int x3;
    public int y3;
    public int x4;
    public int y4;
    public int x5;
    public int y5;
    public int x6;
    public int y6;
    public int x7;
    public int y7;
    public int x8;
    public int y8;
    public bool showoffer;
    public Texture2D Titletexture;
    public  bool adavaialble;
    public  bool gameover;
    public  bool userrated;
    public  bool usershared;
    public  bool showtext;
	protected AdsControl () {}

	public static AdsControl Instance {
		get {
			return _instance;
		}
	}
	/// <summary>
	/// When the scene already holds another AdsControl, this copy destroys itself before setting
	/// _instance or subscribing, so only the surviving instance receives the media-finished event.
	/// </summary>
	private void Awake () {
		if(FindObjectsOfType(typeof(AdsControl)).Length > 1) {
			Destroy(gameObject);
			return;
		}

		_instance = this;
		DontDestroyOnLoad (gameObject);
		AppTrackerAndroid.onMediaFinishedEvent += onMediaFinished;
	}

	public void showAds(){
		// Random.Range with int arguments excludes the upper bound, so this picks 0 or 1 with
		// equal odds; HZInterstitialAd is shown in both branches, paired with either Chartboost or
		// AdBuddiz.
		if (Random.Range (0, 2) == 0) {
			HZInterstitialAd.show ();
			Chartboost.showInterstitial(CBLocation.None);
		} else {
            HZInterstitialAd.show();
			AdBuddizBinding.ShowAd();

		}
	}
	void Start () {
		adavaialble =  false;
        gameover = false;
        showtext = false;
        // The stored flag becomes a bool where any nonzero value counts as rated; a missing key is
        // created as 0 so later reads find it.
        if (PlayerPrefs.HasKey("userrated"))
        {
            if (PlayerPrefs.GetInt("userrated") == 0) {
                userrated = false;
            } else {
                userrated = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("userrated", 0);
            userrated = false;
        }
	}

    void onMediaFinished(bool viewCompleted)
    {
        // Only a fully watched video sets powerupgradedone to 3, which the back button later
        // treats as a reward to announce.
        if(viewCompleted)
        {
            PlayerPrefs.SetInt("powerupgradedone", 3);
        }
    }
	
    void FixedUpdate()
    {
        // GetInt returns 0 for an absent key, so nothing happens until something stores 1;
        // resetting it to 0 afterwards shows ads once per request instead of on every physics
        // step.
        if (PlayerPrefs.GetInt("displayads") == 1)
        {
            PlayerPrefs.SetInt("destroycontrol", 1);
			InMobiAndroid.destroyBanner();
			showAds();
			PlayerPrefs.SetInt("displayads", 0);
        }

    }

 
    void OnGUI()
    {
        // Screen.width is an int but originalWid is a float, so this is float division; a 1024 by
        // 768 screen gives a scale of 0.5 on both axes.
        scale.x = Screen.width / originalWid;
        scale.y = Screen.height / originalHeig;
        scale.z = 1f;
        // The previous matrix is saved and restored at the end so later GUI drawing is not scaled.
        Matrix4x4 svMat = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
        // Lower depth draws on top, so this overlay sits above GUI scripts left at the default
        // depth of 0.
        GUI.depth = -1;

		if(gameover){

            if (showoffer)
            {
                GUI.DrawTexture(new Rect(-10, -10, 2081, 1558), Titletexture);

                if (GUI.Button(new Rect(25, 1293, 203, 230), string.Empty, backbutton))
                {
                    showoffer = false;
                    // Any of these three preference values starts the two-second Congratulations
                    // label.
                    if (PlayerPrefs.GetInt("powerupgradedone") == 1)
                    {
                        StartCoroutine(ShowMessage(2));
                    }
                    if (PlayerPrefs.GetInt("powerupgradedone") == 3)
                    {
                        StartCoroutine(ShowMessage(2));
                    }
                    if (PlayerPrefs.GetInt("userrated") == 1)
                    {
                        StartCoroutine(ShowMessage(2));
                    }
                }
                if (GUI.Button(new Rect(1078, 764, 260, 323), string.Empty, showvideo)) {
                    AppTrackerAndroid.loadModule("video");
                }
                if (GUI.Button(new Rect(1547, 739, 328, 297), string.Empty, rateus))
                {
                    PlayerPrefs.SetInt("userrated", 1);
                    Application.OpenURL("");
                }
                if (GUI.Button(new Rect(593, 791, 269, 261), string.Empty, shareus))
                {
                    PlayerPrefs.SetInt("userrated", 1);
                    Application.OpenURL("");
                }
                if (GUI.Button(new Rect(134, 791, 269, 261), string.Empty, healthstyle))
                {
                    // adavaialble is set false in Start and not changed in this class, so unless
                    // other code sets it, the else path runs and marks powerupgradedone as 1.
                    if (adavaialble)
                    {
                        InMobiAndroid.showInterstitial();
						PlayerPrefs.SetInt ("upgradepower", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("powerupgradedone", 1);
                        Application.OpenURL("");
                    }
                }
            }
            if (showtext)
            {
                GUI.Label(new Rect(371, 615, 233, 203), "Congratulations", textstyle);

            }
        }
        GUI.matrix = svMat;
    }

    /// <summary>
    /// Raises showtext for delay seconds; the label appears only while gameover is also true.
    /// </summary>
    IEnumerator ShowMessage(float delay)
    {
        showtext = true;
        yield return new WaitForSeconds(delay);
        showtext = false;
    }

}
