/*
 * Holds pools of floating text effects for normal hits, critical hits and coins. The most recently
 * awoken instance is exposed through the static textHealthGenerator, which is cleared when that
 * object is destroyed. Showing text takes the first pooled entry that is not active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Tutorial
{
    public class TextGenerator : MonoBehaviour
    {
        public static TextGenerator textHealthGenerator;
        public List<TextDamagedEffect> textNormalHitEffect;
        public List<TextDamagedEffect> textCritHitEffect;
        public List<TextDamagedEffect> textGetCoinEffect;

        private void Awake()
        {
            textHealthGenerator = this;
        }

        /// <summary>
        /// Runs as a coroutine. Each active entry it skips costs a wait for the next fixed update,
        /// so with the first two entries busy the text appears after two fixed steps. If every
        /// entry is active, nothing is shown.
        /// </summary>
        public IEnumerator ShowTextDamagedEffect(float xPos, float yPos, bool crit, int value)
        {
            if (!crit)
            {
                for (int i = 0; i < textNormalHitEffect.Count; i++)
                {
                    if (!textNormalHitEffect[i].gameObject.activeSelf)
                    {
                        textNormalHitEffect[i].ShowTextHitEffect(xPos, yPos, value);
                        break;
                    }
                    yield return new WaitForFixedUpdate();
                }
            }
            else
            {
                for (int i = 0; i < textCritHitEffect.Count; i++)
                {
                    if (!textCritHitEffect[i].gameObject.activeSelf)
                    {
                        textCritHitEffect[i].ShowTextHitEffect(xPos, yPos, value);
                        break;
                    }
                    yield return new WaitForFixedUpdate();
                }
            }
        }

        /// <summary>
        /// Checks the coin pool straight away with no waiting. If all entries are active, no coin
        /// text appears.
        /// </summary>
        public void ShowTextGetCoinEffect(float xPos, float yPos, int value)
        {
            for (int i = 0; i < textGetCoinEffect.Count; i++)
            {
                if (!textGetCoinEffect[i].gameObject.activeSelf)
                {
                    textGetCoinEffect[i].ShowTextCoinEffect(xPos, yPos, value);
                    return;
                }
            }
        }

        private void OnDestroy()
        {
            textHealthGenerator = null;
        }
    }
}
