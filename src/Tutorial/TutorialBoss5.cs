/*
 * Walks the boss in along x with the move animation until its local x drops below 7. It then sets
 * the appear trigger and disables this component, so Update stops and the walk happens once.
 * currentState records the phase as APPEAR and then SAYHI.
 */
using UnityEngine;

namespace Tutorial
{
    public class TutorialBoss5 : MonoBehaviour
    {
        private enum TutBossState
        {
            APPEAR,
            SAYHI,
            IDLE
        }

        [SerializeField] private MovementSpeed moveSpeed;
        private Animator anim;
        private Transform trans;
        private TutBossState currentState;


        private void Awake()
        {
            anim = GetComponent<Animator>();

            trans = transform;
        }

        private void Start()
        {
            anim.SetTrigger(HashIDs.hashID.MOVE);
            currentState = TutBossState.APPEAR;
        }

        private void Update()
        {
            // Steps move * localScale.x * deltaTime along the boss's x axis. Starting at x = 12
            // with a move speed of 2 and a scale of -1, it takes a little over 2.5 seconds to pass
            // 7.
            trans.Translate(
                moveSpeed.move*trans.localScale.x*Time.deltaTime,
                0f, 0f);

            if (trans.localPosition.x < 7f)
            {
                currentState = TutBossState.SAYHI;
                anim.SetTrigger(HashIDs.hashID.APPEAR);
                // Disabling the component stops further Update calls, so the appear trigger is set
                // only once per enable.
                enabled = false;
            }
        }

        private void StartCombat()
        {
            anim.SetTrigger(HashIDs.hashID.IDLE);
        }

        private void MakeBossAppearSound()
        {
        }
    }
}

namespace Tutorial
{
    /// <summary>
    /// The speeds of a tutorial character in each of its moves.
    /// </summary>
    [System.Serializable]
    public class MovementSpeed
    {
        /// <summary>
        /// Each speed is in units per second, because the states multiply it by Time.deltaTime.
        /// </summary>
        public float move;
        public float attack;
        public float hit;
        public float die;
        public float jump;
    }
}
