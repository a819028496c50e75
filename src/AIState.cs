/// <summary>
/// The states of the creeps' and bosses' AI.
/// </summary>
public enum AIState
{
    APPEAR, IDLE, CHASE, BACKWARD, ACCOST, BLOCK, KNOCKOFF, DIE, ATTACK1, ATTACK2, ATTACK3, ATTACK4, ATTACK5, HIT, EMPTY, BUFF
}
