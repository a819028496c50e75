using CodeStage.AntiCheat.Detectors;
using UnityEngine;

/// <summary>
/// Quits the application when the anti-cheat toolkit reports tampered obscured values.
/// </summary>
public class CheatingDetector : MonoBehaviour 
{
    // Use this for initialization
	void Start () 
	{
		ObscuredCheatingDetector.StartDetection (OnObscuredTypeCheatingDetected);
	}
	
	// Called when ObscuredFloat instance is detected to be cheated
	private void OnObscuredTypeCheatingDetected()
	{
		Application.Quit ();
	}
	
	// Don't forget to stop cheating detector when you are limiting it's work to the game scene only
	void OnDestroy ()
	{
		ObscuredCheatingDetector.StopDetection ();
	}
}
