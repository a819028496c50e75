/*
 * A projectile of the second boss. On activation it copies the boss's facing and spawns at
 * firePosition, mirrored by that facing. Once its local y drops below 0, it deactivates and hands
 * its position to Boss2Controller.BulletHitGround.
 */
using UnityEngine;

public class BulletBoss2 : NemXien
{
    public Transform boss2Trans;
    Boss2Controller boss2Controller;
    Transform playerTrans;
    protected override void Awake()
    {
        base.Awake();
        boss2Controller = boss2Trans.GetComponent<Boss2Controller>();
        playerTrans = HeroController.instance.transform;
    }
    protected override void Update()
    {
        base.Update();
        if(trans.localPosition.y < 0)
        {
            HitGround();
        }
    }
    void HitGround()
    {
        gameObject.SetActive(false);
        boss2Controller.BulletHitGround(trans.localPosition);
    }
    void OnEnable()
    {
        trans.localScale = boss2Trans.localScale;
        trans.localPosition = boss2Trans.localPosition + new Vector3(firePosition.x * boss2Trans.localScale.x, firePosition.y, 0);
        // Speed scales with the gap to the hero: 4 units away gives a speedX0 of 6.
        speedX0 = RangeToPlayer() * 1.5f;
    }
    void OnDisable()
    {
        // Zeroing currentSpeedY lets the next pooled shot start with no leftover vertical speed.
        currentSpeedY = 0;
    }

    float RangeToPlayer()
    {
        return trans.localPosition.x > playerTrans.localPosition.x ? trans.localPosition.x - playerTrans.localPosition.x : playerTrans.localPosition.x - trans.localPosition.x ;
    }
}
