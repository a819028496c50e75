/*
 * Tracks the health of a tutorial enemy. Any 2D trigger contact counts as a player hit. The hit
 * may be blocked at random; otherwise it deals the player's damage, doubled on a critical roll.
 * Health refills on every enable, and contacts are ignored once health is at or below zero.
 * Outcomes go out through the die, hit and block events, along with a floating number from
 * TextGenerator and a pooled hit effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Tutorial
{
    public class EnemyTutorialHealth : MonoBehaviour
    {
        public int maxHealth;
        public int blockChance;
        public int currentHealth;
        public float yPosEffect = 3f;
        public List<GameObject> fxNormalHit = new List<GameObject>();

        [SerializeField] private UnityEvent dieEvent = new UnityEvent();
        [SerializeField] private UnityEvent hitEvent = new UnityEvent();
        [SerializeField] private UnityEvent blockEvent = new UnityEvent();

        public TextMesh textHealRecovered;
        private Transform trans;

        private void Awake()
        {
            trans = transform;
        }

        private void OnEnable()
        {
            currentHealth = maxHealth;
        }

        /// <summary>
        /// The handler takes no collider parameter, so any trigger counts. Blocking is rolled only
        /// when the player's isStrikeHit is false. Random.Range(1, 101) gives 1 to 100, so a
        /// blockChance of 30 blocks on rolls 1 to 30.
        /// </summary>
        private void OnTriggerEnter2D()
        {
            if (currentHealth <= 0) return;
            if (PlayerTutorial.isStrikeHit == false)
            {
                int randomAcc = Random.Range(1, 101);
                if (randomAcc <= blockChance)
                {
                    blockEvent.Invoke();
                    GetFxHitEffect();
                    return;
                }
            }

            GotHit();
        }

        private void GotHit()
        {
            // Uses the same 1 to 100 roll against the player's critChance. A crit subtracts twice
            // alternativeDamage (15 becomes 30) and uses the crit text style.
            int critRoll = Random.Range(1, 101);

            if (critRoll <= PlayerTutorial.critChance)
            {
                currentHealth -= PlayerTutorial.alternativeDamage*2;
                // The text coroutine runs on this component, so it stops if this object is
                // disabled. It relies on TextGenerator.textHealthGenerator having been set.
                StartCoroutine(TextGenerator.textHealthGenerator.ShowTextDamagedEffect(trans.localPosition.x, yPosEffect,
                    true, PlayerTutorial.alternativeDamage*2));
                GetFxHitEffect();
            }
            else
            {
                currentHealth -= PlayerTutorial.alternativeDamage;
                StartCoroutine(TextGenerator.textHealthGenerator.ShowTextDamagedEffect(trans.localPosition.x, yPosEffect,
                    false, PlayerTutorial.alternativeDamage));
                GetFxHitEffect();
            }

            // Health can end below zero. dieEvent fires on the hit that crosses zero, and the
            // early return in OnTriggerEnter2D ignores any later contact.
            if (currentHealth <= 0)
            {
                dieEvent.Invoke();
            }
            else
            {
                hitEvent.Invoke();
            }
        }

        private void OnDestroy()
        {
        }

        /// <summary>
        /// Activates the first inactive effect in the pool. If every entry is active, this hit
        /// shows no effect.
        /// </summary>
        private void GetFxHitEffect()
        {
            for (int i = 0; i < fxNormalHit.Count; i++)
            {
                if (!fxNormalHit[i].activeSelf)
                {
                    fxNormalHit[i].SetActive(true);
                    return;
                }
            }
        }
    }
}
