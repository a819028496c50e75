/*
 * Builds the five boss groups that GameplayScene.Build puts into listBoss. Each boss method makes
 * a prefab group and calls BossBody to create the boss with its animator, hurt box and boss
 * health. It then tunes the fields of that controller type and adds hit zones and projectiles that
 * point back at the returned controller. BossBody must therefore run first in each method. Maximum
 * health rises by 1000 from boss to boss, from 1500 for the Viking to 5500 for the Demon Lord.
 */
using UnityEngine;
using UnityEngine.Events;
using static SceneKit;

/// <summary>
/// The five boss prefabs of scene 2 (listBoss 0 to 4). Each is a group at the origin holding the
/// boss, which walks in from x = 14, and its hazards beside it, so that both share one space.
/// </summary>
public partial class GameplayScene
{
    /// <summary>The boss: its animator, body, health on the boss bar, and its controller's common fields.</summary>
    static T BossBody<T>(GameObject group, string name, string controller, int health, UnityAction<T> onHit, UnityAction<T> onDie) where T : BossController
    {
        var go = Go(name, group.transform);
        go.transform.localPosition = new Vector3(14, 0.15f, 0.15f);
        // An x scale of -1 mirrors the boss horizontally, so a boss that starts at x = 14 in group
        // space faces lower x, where the hero starts at -8.
        go.transform.localScale = new Vector3(-1, 1, 1);
        Animator(go, controller);
        // All five bosses share these speeds and start in AIState.ACCOST; each boss method sets
        // its own ranges and delays after this returns.
        var boss = Add<T>(go, b => { b.moveSpeed = 2f; b.knockOffMoveSpeed = 3f; b.attackAble = true; b.aiState = AIState.ACCOST; });
        var box = Box(go, Enemy, 1.4f, 2.6f);
        var h = Add<EnemyHealth>(go, e =>
        {
            // baseMaxHealth and maxHealth get the same number, so the two start equal, for example
            // 1500 for the Viking.
            e.isBoss = true; e.baseMaxHealth = health; e.maxHealth = health; e.yPosEffect = 3.5f;
            e.textHealRecovered = Add<TextMesh>(Go("Heal Text", go.transform));
        });
        // The lambdas capture boss, which already holds the controller, so the hit and die events
        // reach that boss's own AnimationHitEvent and AnimationDieEvent through onHit and onDie;
        // blocking and recovering get empty events.
        Set(h, "hitEvent", Ev(() => onHit(boss)));
        Set(h, "blockEvent", Ev());
        Set(h, "recoverEvent", Ev());
        // The die event turns off the hurt box first and only then runs onDie, so the collider is
        // already off while the die reaction plays.
        Set(h, "dieEvent", Ev(() => box.enabled = false, () => onDie(boss)));
        return boss;
    }

    /// <summary>A hit zone of the boss: it hurts the hero by a fixed amount when it touches him.</summary>
    static GameObject BossHit(string name, Transform parent, float w, float h, float x, int damage, float existTime = 0f)
    {
        var go = Go(name, parent, false);
        // The zone gets a base damage of 0, and its value is then set to the negated damage, for
        // example -35 for the Viking's Boss Hit 1; no enable event is wired here to recompute it.
        AttackZone(go, w, h, x, 0).value = -damage;
        // A zone with no existTime, such as Boss Hit 1, gets no DisableObject; the 0.2-second hits
        // get one with that existTime.
        if (existTime > 0) Add<DisableObject>(go, d => d.existTime = existTime);
        return go;
    }

    static GameObject Boss1()
    {
        var group = Engine.Prefab("Boss1 Viking");
        var boss = BossBody<Boss1Controller>(group, "Viking", "Boss1", 1500, b => b.AnimationHitEvent(), b => b.AnimationDieEvent());
        boss.attackRange = new Vector3(2f, 5f, 8f);
        boss.delayAttack = new Vector2(2.5f, 4f);
        boss.attack3MoveSpeed = 6f;
        boss.delayBuffHealth = new Vector2(12f, 18f);
        // bossHealthScript points at the EnemyHealth that BossBody added to the same object.
        boss.bossHealthScript = boss.GetComponent<EnemyHealth>();
        // The three hit zones are children of the boss, so they move and mirror with it; their x
        // offsets are 1.2, 2.5 and 1.
        boss.bossHit1 = BossHit("Boss Hit 1", boss.transform, 2f, 1.5f, 1.2f, 35);
        boss.bossHit2 = BossHit("Boss Hit 2", boss.transform, 4f, 1.5f, 2.5f, 40, 0.2f);
        boss.bossHit3 = BossHit("Boss Hit 3", boss.transform, 3f, 2f, 1f, 45, 0.2f);
        return group;
    }

    static GameObject Boss2()
    {
        var group = Engine.Prefab("Boss2 Dragon");
        var boss = BossBody<Boss2Controller>(group, "Dragon", "Boss2", 2500, b => b.AnimationHitEvent(), b => b.AnimationDieEvent());
        boss.attackRange = new Vector2(2.5f, 7f);
        boss.delayAttack = new Vector2(2.5f, 4f);
        boss.pushSpeed = 5f;
        boss.bossHit1 = BossHit("Boss Hit 1", boss.transform, 2.4f, 1.5f, 1.3f, 45);
        boss.bossHit3 = BossHit("Boss Hit 3", boss.transform, 2f, 2f, 1f, 35);
        // PushOffHero is added only to Boss Hit 3, the second of the Dragon's two close-range
        // zones.
        Add<PushOffHero>(boss.bossHit3);
        boss.bullet = new GameObject[3];
        boss.poisonWater = new GameObject[3];
        // The three toxic balls and three poison pools are children of the group, not of the boss,
        // so they don't follow the boss's transform; each ball is given the boss transform and a
        // firePosition of (1, 2, 0).
        for (int i = 0; i < 3; i++)
        {
            var bullet = BossHit("Toxic Ball " + i, group.transform, 0.6f, 0.6f, 0f, 35);
            Add<BulletBoss2>(bullet, b => { b.boss2Trans = boss.transform; b.speedY0 = 6f; b.gravity = -12f; b.firePosition = new Vector3(1f, 2f, 0); });
            boss.bullet[i] = bullet;
            var water = BossHit("Poison Water " + i, group.transform, 2f, 0.5f, 0f, 20);
            Animator(water, "PoisonWater");
            Add<PoisonWater>(water, p => p.timeOfMakingDamage = 3);
            boss.poisonWater[i] = water;
        }
        return group;
    }

    static GameObject Boss3()
    {
        var group = Engine.Prefab("Boss3 Giant Turtle");
        var boss = BossBody<Boss3Controller>(group, "Giant Turtle", "Boss3", 3500, b => b.AnimationHitEvent(), b => b.AnimationDieEvent());
        boss.attackRange = new Vector2(2f, 8f);
        boss.delayAttack = new Vector2(2.5f, 4f);
        boss.delayShotBullet = 0.3f;
        boss.delayBugFall = 0.5f;
        boss.bossHit1 = BossHit("Boss Hit", boss.transform, 2.4f, 1.5f, 1.3f, 55);
        boss.bullet = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var bullet = BossHit("Shell " + i, group.transform, 0.8f, 0.8f, 0f, 45);
            Animator(bullet, "BulletBoss3");
            Add<BulletBoss3>(bullet, b => { b.boss3Trans = boss.transform; b.speedX0 = 4f + i; b.speedY0 = 6f; b.gravity = -12f; b.firePosition = new Vector3(1f, 2f, 0); });
            boss.bullet[i] = bullet;
        }
        boss.bug1 = new GameObject[2];
        boss.bug2 = new GameObject[2];
        boss.bugExplosion = new GameObject[4];
        // There are four bug explosions, one for each bug made below, and each has an existTime of
        // 0.4.
        for (int i = 0; i < 4; i++) boss.bugExplosion[i] = BossHit("Bug Explosion " + i, group.transform, 1.5f, 1.5f, 0f, 40, 0.4f);
        for (int i = 0; i < 4; i++)
        {
            var bug = Go("Bug " + i, group.transform, false);
            Animator(bug, "Bug");
            Box(bug, EnemyHit, 0.6f, 0.6f);
            var b = Add<BugBoss3>(bug, x =>
            {
                x.boss3Trans = boss.transform; x.existTime = 8f; x.landingY = 0f; x.moveSpeed = 3f;
                x.speedX0 = i < 2 ? 3f : 5f; x.speedY0 = 4f; x.gravity = -12f; x.firePosition = new Vector3(0.5f, 2.5f, 0);
            });
            // A bug's death hides the bug and plays the boss's bang sound; bugActived and onGround
            // get empty events.
            Set(b, "bugDieEvent", Ev(() => bug.SetActive(false), boss.MakeBugBangSound));
            Set(b, "bugActived", Ev());
            Set(b, "onGround", Ev());
            // Bugs 0 and 1 fill bug1[0] and bug1[1], and bugs 2 and 3 fill bug2[0] and bug2[1]
            // through i - 2.
            if (i < 2) boss.bug1[i] = bug; else boss.bug2[i - 2] = bug;
        }
        return group;
    }

    static GameObject Boss4()
    {
        var group = Engine.Prefab("Boss4 Lich");
        var boss = BossBody<Boss4Controller>(group, "Lich", "Boss4", 4500, b => b.AnimationHitEvent(), b => b.AnimationDieEvent());
        boss.attackRange = new Vector2(3f, 7f);
        boss.delayAttack = new Vector2(2.5f, 4f);
        boss.skill3Delay = new Vector2(5f, 8f);
        boss.flashChance = 15;
        boss.flashEffect = Go("Flash", group.transform, false).transform;
        // The flash is a child of the group, not of the boss, and it gets a DisableObject with an
        // existTime of 0.5, like the other short-lived pieces.
        Add<DisableObject>(boss.flashEffect.gameObject, d => d.existTime = 0.5f);
        var ball = BossHit("Fire Ball", group.transform, 0.8f, 0.8f, 0f, 55, 2.5f);
        var fireBall = Add<FireBallBoss4>(ball, f => { f.boss4Trans = boss.transform; f.root = group.transform; f.speedX0 = 2f; f.speedY0 = 1.5f; f.gravity = -8f; f.firePosition = new Vector3(1f, 2f, 0); });
        // A single fire ball is built; the boss's fireBall event calls its EnableBall, and the
        // ball holds both the boss and the group transforms.
        Set(boss, "fireBall", Ev(fireBall.EnableBall));
        boss.skyStone = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var stone = BossHit("Sky Stone " + i, group.transform, 1f, 1f, 0f, 55);
            var bomb = Go("Sky Stone Blast " + i, group.transform, false);
            Animator(bomb, "BomSkyStone");
            Add<BomSkyStone>(bomb, b => b.SkyStone = stone.transform);
            Add<SkyStone>(stone, s => { s.speed = 12f; s.offsetOriginalPosition = new Vector3(3f, 10f, 0); s.offsetTarget = new Vector2(-1.5f, 1.5f); });
            // When a sky stone hits the ground, it switches on its own blast object and plays the
            // boss's stone sound; the blast in turn holds the stone's transform through
            // BomSkyStone.
            Set(stone.GetComponent<SkyStone>(), "hitGroundEvent", Ev(() => bomb.SetActive(true), boss.MakeSkyStoneBrokeSound));
            boss.skyStone[i] = stone;
        }
        boss.iceWall = new IceWall[2];
        for (int i = 0; i < 2; i++)
        {
            var wall = Go("Ice Wall " + i, group.transform, false);
            Animator(wall, "IceWall");
            // Ice walls get a box on the Enemy layer, the same layer as the boss's own hurt box,
            // with 3 health and an existTime of 6.
            Box(wall, Enemy, 0.8f, 2.5f);
            var w = Add<IceWall>(wall, x => { x.maxHealth = 3; x.existTime = 6; });
            // Both raising and breaking a wall call EditHeroClamp, so the hero's clamp is
            // recomputed whenever a wall appears or breaks.
            Set(w, "walkBroke", Ev(boss.EditHeroClamp, boss.MakeIceWallBrokeSound));
            Set(w, "activeEvent", Ev(boss.EditHeroClamp));
            boss.iceWall[i] = w;
        }
        return group;
    }

    static GameObject Boss5()
    {
        var group = Engine.Prefab("Boss5 Demon Lord");
        var boss = BossBody<Boss5Controller>(group, "Demon Lord", "Boss5", 5500, b => b.AnimationHitEvent(), b => b.AnimationDieEvent());
        boss.attackRange = new Vector2(2.5f, 8f);
        boss.delayAttack = new Vector2(2.5f, 4f);
        // Boss Hit 125 is the Demon Lord's only zone parented to the boss; its wind blade,
        // thunders and flashes are children of the group.
        boss.bossHit125 = BossHit("Boss Hit", boss.transform, 2.6f, 1.5f, 1.4f, 70);
        var blade = BossHit("Wind Blade", group.transform, 1f, 2f, 0f, 60, 1.5f);
        Add<NemXien>(blade, n => n.speedX0 = 8f);
        boss.windBlade = blade.transform;
        boss.tThunder = new Transform[3];
        // The three thunders are 1.2 wide and 4 tall with an existTime of 0.4 each, and the
        // controller keeps only their transforms.
        for (int i = 0; i < 3; i++) boss.tThunder[i] = BossHit("Thunder " + i, group.transform, 1.2f, 4f, 0f, 65, 0.4f).transform;
        boss.flashStart = Go("Flash Start", group.transform, false).transform;
        boss.flashEnd = Go("Flash End", group.transform, false).transform;
        Add<DisableObject>(boss.flashStart.gameObject, d => d.existTime = 0.4f);
        Add<DisableObject>(boss.flashEnd.gameObject, d => d.existTime = 0.4f);
        return group;
    }
}
