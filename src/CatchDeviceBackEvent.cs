using UnityEngine;

/// <summary>
/// Treats the Escape key, which Android maps to the device back button, as a back action.
/// </summary>
public class CatchDeviceBackEvent : MonoBehaviour
{
	[SerializeField]
	UnityEngine.Events.UnityEvent backEvent;
	// Use this for initialization
	void Awake ()
	{
		enabled = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
			// Fires once per press, on the frame the key goes down.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				backEvent.Invoke();
				
			}
	}
}
