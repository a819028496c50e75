/*
 * 0.2 seconds after CheckOnDie, checks that the linked AI has reached DIE and forces it to die if
 * not. Only the first non-null link, tested in the order aiController, aiCreep3, aiCreep4, is
 * checked.
 */
using UnityEngine;

public class GuaranteeEnemyDie : MonoBehaviour {

    public AIController aiController;
    public AICreep3 aiCreep3;
    public AICreep4 aiCreep4;

    public void CheckOnDie() {
        Invoke("MakeSureEnemyDie", 0.2f);
    }

    private void MakeSureEnemyDie() {
        if (aiController) {
            if (aiController.aiState != AIState.DIE) {
                aiController.ForceDie();
            }
        } else if (aiCreep3) {
            if (aiCreep3.aiState != AIState.DIE) {
                aiCreep3.ForceDie();
            }
        } else if (aiCreep4) {
            if (aiCreep4.aiState != AIState.DIE) {
                aiCreep4.ForceDie();
            }
        }
    }
}
