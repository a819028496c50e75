/*
 * Each frame turns this object toward the player. The x scale is set to 1 when the player's local
 * x is at or right of this object's world x, and to -1 otherwise.
 */
using UnityEngine;

namespace Tutorial
{
    public class NPCFlipper : MonoBehaviour
    {
        public Transform playerTrans;
        private Transform trans;

        void Awake()
        {
            trans = transform;
        }

        void Update()
        {
            if(playerTrans.localPosition.x >= trans.position.x)
            {
                transform.localScale = Vector3.one;
            }
            else
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }
        }
    }
}
