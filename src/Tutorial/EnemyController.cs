/*
 * Runs one training enemy. It caches the enemy's Transform and Animator, builds one of each state
 * object in Awake, and each frame forwards Update and trigger hits to whichever state currentState
 * holds. The states and the public methods here switch behaviour by setting an Animator trigger
 * and reassigning currentState. OnEnable rolls a fresh attack reach and spawn point, and
 * FinishAttack, run as a coroutine, opens an attack cooldown that the chase state checks through
 * attackAble.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Tutorial
{
    public class EnemyController : MonoBehaviour
    {
        //===Input
        public EnemyMovementSpeed enemySpeed;
        public bool randomPositionOnEnable;
        /// <summary>
        /// FinishAttack clears this for a random delay, and the chase state uses it to choose
        /// between attacking and stopping.
        /// </summary>
        [HideInInspector] public bool attackAble;
        /// <summary>
        /// x is the nearest attack distance. y is the farthest, before OnEnable trims it into
        /// attackRangeMax.
        /// </summary>
        public Vector2 attackRange;
        [HideInInspector] public float attackRangeMax;
        /// <summary>
        /// Lower and upper bounds, in seconds, of the cooldown after an attack.
        /// </summary>
        [SerializeField] private Vector2 delayAttack;
        /// <summary>
        /// The states read this every frame, so it must be assigned before the enemy is enabled.
        /// </summary>
        public Transform target;

        //Components
        [HideInInspector] public Transform trans;
        [HideInInspector] public Animator anim;
        private SkeletonAnimator spineAnim;

        //State
        [HideInInspector] public IEnemyState currentState;
        [HideInInspector] public EnemyChaseState enemyChaseState;
        [HideInInspector] public EnemyAttackState enemyAttackState;
        [HideInInspector] public EnemyEmptyState enemyEmptyState;
        [HideInInspector] public EnemyIdleState enemyIdleState;
        [HideInInspector] public EnemyHitState enemyHitState;
        [HideInInspector] public EnemyKnockOffState enemyKnockOffState;

        [SerializeField] private UnityEvent[] attackEvent;


        /// <summary>
        /// Awake runs before OnEnable, so trans, anim and the states exist by the time OnEnable
        /// calls ToChaseState.
        /// </summary>
        private void Awake()
        {
            trans = transform;
            anim = GetComponent<Animator>();
            spineAnim = GetComponent<SkeletonAnimator>();
            enemyChaseState = new EnemyChaseState(this);
            enemyEmptyState = new EnemyEmptyState(this);
            enemyAttackState = new EnemyAttackState(this);
            enemyIdleState = new EnemyIdleState(this);
            enemyHitState = new EnemyHitState(this);
            enemyKnockOffState = new EnemyKnockOffState(this);
        }

        private void OnEnable()
        {
            if (randomPositionOnEnable)
            {
                RandomAppearPos();
            }
            // Random.Range with floats includes both ends, so a y of 3 gives a reach between 2.6
            // and 3.0 that changes on each spawn.
            attackRangeMax = attackRange.y - Random.Range(0f, 0.4f);
            attackAble = true;
            // Each enable starts a fresh chase, so a creep used again after knock-off or death moves.
            ToChaseState();
        }

        void Start()
        {
            // Start runs only once per object; OnEnable sets the chase again on each enable.
            currentState = enemyChaseState;
            anim.SetTrigger(HashIDs.hashID.MOVE);
        }
        

        public void RandomAppearPos()
        {
            // The int overload excludes 4, so index runs from 0 to 3. This places the enemy on the
            // left or right at x ±14, with y and z set to the same small offset within ±0.15.
            int index = Random.Range(0, 4);
            float y = Random.Range(-0.15f, 0.15f);
            
            switch (index)
            {
                case 0:
                    trans.localPosition = new Vector3(-14, y, y);
                    break;
                case 1:
                    trans.localPosition = new Vector3(-14, -y, -y);
                    break;
                case 2:
                    trans.localPosition = new Vector3(14, y, y);
                    break;
                case 3:
                    trans.localPosition = new Vector3(14, -y, -y);
                    break;
            }
        }

        // Update is called once per frame
        void Update()
        {
            // currentState is set on each enable.
            currentState.Update();
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            currentState.OnTriggerEnter2D(col);
        }

        public IEnumerator FinishAttack()
        {
            attackAble = false;
            // attackAble stays false until the wait ends. A coroutine stops if the object is
            // deactivated, which leaves attackAble false until OnEnable sets it again.
            yield return new WaitForSeconds(Random.Range(delayAttack.x, delayAttack.y));
            attackAble = true;
        }

        private void TriggerAttack()
        {
            // Each serialized event is invoked in array order.
            for (int i = 0; i < attackEvent.Length; i++)
            {
                attackEvent[i].Invoke();
            }
        }

        
        public void ToIdleState()
        {
            currentState = enemyIdleState;
            anim.SetTrigger(HashIDs.hashID.IDLE);
        }

        public void ToChaseState()
        {
            anim.SetTrigger(HashIDs.hashID.MOVE);
            currentState = enemyChaseState;
        }

        public void ToAttackState()
        {
            anim.SetTrigger(HashIDs.hashID.ATK1);
            currentState = enemyEmptyState;
        }
        
        public void ToEmptyState()
        {
            currentState = enemyEmptyState;
        }

        public void ForceDie()
        {
            anim.SetTrigger(HashIDs.hashID.DIE);
            currentState = enemyKnockOffState;
        }

        public void EnemyHitCallback()
        {
            // A strike hit knocks the enemy off; any other hit plays a front hit and moves to the
            // hit state.
            if(PlayerTutorial.isStrikeHit)
            {
                anim.SetTrigger(HashIDs.hashID.KNOCKOFF);
                currentState = enemyKnockOffState;
            }
            else
            {
                anim.SetTrigger(HashIDs.hashID.HITFRONT);
                currentState = enemyHitState;
            }
        }

        public void EnemyDieCallback()
        {
            anim.SetTrigger(HashIDs.hashID.DIE);
            currentState = enemyKnockOffState;
        }

        public void EnemyBlockCallback()
        {
            anim.SetTrigger(HashIDs.hashID.BLOCKDAMAGE);
            currentState = enemyHitState;
        }

        void HitToIdleState()
        {
            currentState = enemyIdleState;
        }

        void MakeEnemy1DieSound()
        {
            
        }

        void StopMovingOnKnockOff()
        {
            currentState = enemyEmptyState;
        }

        void DisableThisObject()
        {
            gameObject.SetActive(false);
        }

        void KnockOffToIdleState()
        {
            currentState = enemyIdleState;
        }

    }
}

namespace Tutorial
{
    /// <summary>
    /// The speeds of a training creep while chasing, hit and knocked off.
    /// </summary>
    [System.Serializable]
    public class EnemyMovementSpeed
    {
        /// <summary>
        /// Units per second along the enemy's own x axis. The chase state multiplies this by the
        /// facing sign.
        /// </summary>
        public float chase;
        public float hit;
        public float knockOff;
    }
}
