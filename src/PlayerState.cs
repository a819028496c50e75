/// <summary>
/// The states of the hero.
/// </summary>
public enum PlayerState
{
    IDLE, ATK1, ATK2, ATK3, ATK4, MOVE, HIT, JUMP, JUMPATK, KNOCKOFF, EMPTY, SKILL1, SKILL2, SKILL3, SKILL4, DIE
}
