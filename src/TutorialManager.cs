/*
 * Runs the tutorial from a step number saved in PlayerPrefs, which defaults to 1. On load it
 * activates the object for the current step when the right scene is open. Each DoneStep advances
 * the step and activates tutObject[step - 1]. DoneStep reaches tutObject[15], so the array needs
 * at least 16 entries.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour
{

    [SerializeField] private int tutorialStep;

    public GameObject[] tutObject;

    private void Awake()
    {
        // On scene 1, any step from 2 to 9 jumps to 10 and shows tutObject[9]. This resumes at a
        // fixed point after leaving the tutorial mid-way.
        if (Application.loadedLevel == 1 && TutorialStep != 1 && TutorialStep < 10)
        {
            TutorialStep = 10;
            // The setter has just updated tutorialStep, so this reads 10.
            tutObject[tutorialStep - 1].SetActive(true);
        }
        else
        {
            switch (TutorialStep)
            {
                case 1:
                    if (Application.loadedLevel == 1)
                    {
                        tutObject[0].SetActive(true);
                    }
                    break;

                case 3:
                    if (Application.loadedLevel == 2)
                    {
                        tutObject[3].SetActive(true);
                    }
                    break;
                // Steps 3 and 4 share tutObject[3], and steps 9 and 10 share tutObject[9], so a
                // reload within a pair shows the same object.
                case 4:
                    if (Application.loadedLevel == 2)
                    {
                        tutObject[3].SetActive(true);
                    }
                    break;

                case 9:
                    if (Application.loadedLevel == 1)
                    {
                        tutObject[9].SetActive(true);
                    }
                    break;

                case 10:
                    if (Application.loadedLevel == 1)
                    {
                        tutObject[9].SetActive(true);
                    }
                    break;

                case 11:
                    if (Application.loadedLevel == 3)
                    {
                        tutObject[10].SetActive(true);
                    }
                    break;

                case 15:
                    if (Application.loadedLevel == 1)
                    {
                        tutObject[15].SetActive(true);
                    }
                    break;

                default:
                    break;
            }
        }
    }

    public int TutorialStep{
		get{
			// Reloads from PlayerPrefs on every read, keeping the serialized field in sync.
			tutorialStep = PlayerPrefs.GetInt("tutorialStep" , 1);
			return tutorialStep;
		}

		set{
			PlayerPrefs.SetInt("tutorialStep" , value);
			tutorialStep = value;
		}
	}

	public void DoneStep ()
	{
		// Step 15 still advances to 16 and shows tutObject[15]; from 16 on, calls do nothing.
		if (TutorialStep > 15) {
			return;
		}
		TutorialStep++;
		// For example, step 4 becomes 5 and tutObject[4] is activated.
		tutObject[tutorialStep - 1].SetActive(true);
	}
}
