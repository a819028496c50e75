/*
 * Drives a step-by-step tutorial. gameData.tutorialStep indexes tutorialSteps, and DoneAStep hides
 * the current step object, increments the index and activates the next object after a delay. Awake
 * picks where to resume from the loaded scene index, unless the FinishedTutorial flag is saved.
 * Public handlers complete a step once a goal is first met: moving both ways, using all four
 * skills, finishing a combo, jumping both ways or killing every creep. The rest types dialog text
 * with a DOTween effect and drives the panel animator through triggers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Tutorial
{
    public class Tutorial : MonoBehaviour
    {
        public GameData gameData;
        public Text dialogContent;
        public Animator animController;
        public GameObject[] tutorialSteps;
        public int totalCreep;
        private bool movedLeft, movedRight, finishCombo;
        private bool usedSkill1, usedSkill2, usedSkill3, usedSkill4;
        private bool jumpedLeft, jumpedRight;
        private string textConversation;

        private void Awake()
        {
            // When the saved FinishedTutorial flag is true, Awake activates nothing and leaves the
            // step objects as they are.
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("FinishedTutorial")) return;

            // Scene 9 starts at step 0. Scene 1 advances only when the saved step is 29, 35, 40 or
            // 44. Scenes 3 and 6 set steps 30 and 42 and then advance, so they show steps 31 and
            // 43.
            switch (Application.loadedLevel)
            {
                case 9:
                    gameData.tutorialStep = 0;
                    tutorialSteps[gameData.tutorialStep].SetActive(true);
                    break;
                case 1:
                    // DoneAStep moves past the saved step. For example, 29 hides step 29 and shows
                    // step 30.
                    if (gameData.tutorialStep == 29)
                    {
                        DoneAStep(0);
                    }
                    else if (gameData.tutorialStep == 35)
                    {
                        DoneAStep(0);
                    }
                    else if (gameData.tutorialStep == 40)
                    {
                        DoneAStep(0);
                    }
                    else if (gameData.tutorialStep == 44)
                    {
                        DoneAStep(0);
                    }
                    break;
                case 3:
                    gameData.tutorialStep = 30;
                    DoneAStep(0);
                    break;
                case 6:
                    gameData.tutorialStep = 42;
                    DoneAStep(0);
                    break;
            }
        }

        // for testing
        void Update()
        {
            // Each K press completes the current step immediately.
            if (Input.GetKeyDown(KeyCode.K))
            {
                DoneAStep(0);
            }
        }

        /// <summary>
        /// Clears the text and kills any running tween before typing textConversation over one
        /// second, so a new dialog replaces one that is still being typed.
        /// </summary>
        public void ShowDialog()
        {
            dialogContent.text = string.Empty;
            dialogContent.DOKill();
            dialogContent.DOText(textConversation, 1);
        }

        /// <summary>
        /// Only stores the text. ShowDialog must be called afterwards to display it.
        /// </summary>
        public void SetConsersationContent(string content)
        {
            textConversation = content;
        }

        public void ShowDialogWithContent(string content)
        {
            textConversation = content;
            ShowDialog();
        }

        /// <summary>
        /// The index is incremented at once, so during the delay the step value already points at
        /// the next object. A second call before the delay ends hides that object, advances again,
        /// and both pending invokes then show the same later step. The next index must exist in
        /// tutorialSteps.
        /// </summary>
        public void DoneAStep(float delayToNextStep)
        {
            tutorialSteps[gameData.tutorialStep].SetActive(false);
            gameData.tutorialStep++;

            Invoke("SwitchToTheNextStep", delayToNextStep);
        }

        private void SwitchToTheNextStep()
        {
            tutorialSteps[gameData.tutorialStep].SetActive(true);
        }

        /// <summary>
        /// Empties the text before the Conversation trigger so the panel opens without the previous
        /// dialog.
        /// </summary>
        public void ShowDialogPanel()
        {
            dialogContent.text = string.Empty;
            animController.SetTrigger("Conversation");
        }

        public void ShowControlPanel()
        {
            animController.SetTrigger("Control");
        }

        /// <summary>
        /// Each direction completes a step only the first time it is pressed. Moving left and then
        /// right advances two steps, each shown half a second after its press.
        /// </summary>
        public void PressMove(bool left)
        {
            if (left)
            {
                if (!movedLeft)
                {
                    movedLeft = true;
                    DoneAStep(0.5f);
                }
            }
            else
            {
                if (!movedRight)
                {
                    movedRight = true;
                    DoneAStep(0.5f);
                }
            }
        }

        /// <summary>
        /// A step completes only when the fourth distinct skill is first used, in any order, and
        /// repeats are ignored. The delay is 2 seconds, or 7 when skill 4 is the last one used.
        /// </summary>
        public void PressSkill(int skill)
        {
            switch (skill)
            {
                case 1:
                    if (!usedSkill1)
                    {
                        usedSkill1 = true;
                        if (usedSkill2 && usedSkill3 && usedSkill4)
                        {
                            DoneAStep(2f);
                        }
                    }
                    break;
                case 2:
                    if (!usedSkill2)
                    {
                        usedSkill2 = true;
                        if (usedSkill1 && usedSkill3 && usedSkill4)
                        {
                            DoneAStep(2f);
                        }
                    }
                    break;
                case 3:
                    if (!usedSkill3)
                    {
                        usedSkill3 = true;
                        if (usedSkill2 && usedSkill1 && usedSkill4)
                        {
                            DoneAStep(2f);
                        }
                    }
                    break;
                case 4:
                    if (!usedSkill4)
                    {
                        usedSkill4 = true;
                        if (usedSkill2 && usedSkill3 && usedSkill1)
                        {
                            DoneAStep(7);
                        }
                    }
                    break;
            }
        }

        public void LoadScene(int scene)
        {
            Application.LoadLevel(scene);
        }

        /// <summary>
        /// Completes a step on the first call only, showing the next one after one second.
        /// </summary>
        public void FinishedCombo()
        {
            if (!finishCombo)
            {
                finishCombo = true;
                DoneAStep(1f);
            }
        }

        /// <summary>
        /// Needs one jump in each direction. The step completes 2 seconds after the second distinct
        /// direction, and repeated jumps in the same direction are ignored.
        /// </summary>
        public void Jumped(bool left)
        {
            if (left)
            {
                if (!jumpedLeft)
                {
                    jumpedLeft = true;
                    if (jumpedRight)
                    {
                        DoneAStep(2f);
                    }
                }
            }
            else
            {
                if (!jumpedRight)
                {
                    jumpedRight = true;
                    if (jumpedLeft)
                    {
                        DoneAStep(2f);
                    }
                }
            }
        }

        /// <summary>
        /// Counts down once per call, and the step completes only when the count reaches exactly
        /// zero. A starting totalCreep of 3 needs three deaths, and further calls take it below
        /// zero without effect.
        /// </summary>
        public void CreepDead()
        {
            totalCreep--;
            if (totalCreep == 0)
            {
                DoneAStep(3f);
            }
        }

        public void HideController()
        {
            animController.SetTrigger("Hide Control");
        }

        public void InitConversation()
        {
            dialogContent.text = string.Empty;
            animController.SetTrigger("Init");
        }

        public void HideConversation()
        {
            animController.SetTrigger("Hide Conversation");
        }

        /// <summary>
        /// Saves the flag that makes Awake skip all tutorial setup on later loads.
        /// </summary>
        public void FinishedTutorial()
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("FinishedTutorial", true);
        }

        /// <summary>
        /// Jumps straight to step 28 and activates it without hiding whatever step object is
        /// currently active.
        /// </summary>
        public void SkipGameplayTutorial()
        {
            gameData.tutorialStep = 28;
            tutorialSteps[28].SetActive(true);
        }
    }
}
