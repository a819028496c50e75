/*
 * Home screen setup. It starts analytics tracking and sends anyone who has not finished the
 * tutorial to scene 9 with all saved data wiped. It also places a Google Plus button and greys out
 * the setting icons that are off. The button is created in Awake, shown in Start and hidden in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class HomeController : MonoBehaviour
{

	 string PlusUrl = "https://play.google.com/store/apps/details?id=com.pelvetro.legendary.warrior.wars";

	AN_PlusButton PlusButton;
	
	public GameSetting gameSetting;

	public Image soundIcon;

	public Image musicIcon;

	public Image vibrateIcon;

	void Awake ()
	{
		SA_Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();

        // Both ObscuredPrefs and PlayerPrefs are cleared, so the tutorial starts from step 1 with
        // fresh progress. The rest of Awake still runs in this frame.
        if (!ObscuredPrefs.GetBool ("FinishedTutorial")) {
			ObscuredPrefs.DeleteAll();
			PlayerPrefs.DeleteAll();
			Application.LoadLevel(9);
		}



		PlusButton = new AN_PlusButton(PlusUrl, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_NONE);
		PlusButton.SetGravity(TextAnchor.LowerLeft);
		// The position is scaled from a 2560x1440 layout. On a 1280x720 screen this gives x 35 and
		// y 720 - 75 = 645.
		PlusButton.SetPosition(70 * Screen.width / 2560, Screen.height - 150 * Screen.height / 1440);
		PlusButton.ButtonClicked += ButtonClicked;
	}
	
	void Start ()
	{
		SetButtonSettingState();
		PlusButton.Show();
	}

	void ButtonClicked()
	{
		// Requires an AnalyticsManager on the main camera.
		Camera.main.GetComponent<AnalyticsManager>().AnalyticsHomeScreen("GG Plus");
	}

	public void SetButtonSettingState ()
	{
		if (gameSetting.SoundOn) {
			soundIcon.color = Color.white;
		} else {
			soundIcon.color = Color.gray;
		}


		if (gameSetting.MusicOn) {
			musicIcon.color = Color.white;
		} else {
			musicIcon.color = Color.gray;
		}


		if (gameSetting.VibrateOn) {
			vibrateIcon.color = Color.white;
		} else {
			vibrateIcon.color = Color.gray;
		}
	}

	public void MainMenu ()
	{
		// Forces a garbage collection before loading scene 1.
		System.GC.Collect ();
		Application.LoadLevel(1);
	}

	public void QuitGame ()
	{
		Application.Quit();
	}

	void OnDestroy ()
	{
		PlusButton.Hide();
	}
}
