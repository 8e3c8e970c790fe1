/*
 * Exercises the kit's combat parts by stepping a simulated player loop, then reading positions,
 * blood and printed output. Each test begins with PlayerLoop.Clear, directly or through Fresh, so
 * objects from earlier tests do not linger. Fire always launches rightward at speed 10, so a
 * distance divided by 10 gives the seconds passed to PlayerLoop.Run.
 */
using System.Linq;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using Xunit;
using ZendaRa.StrategyGameKit;

public class KitTests
{
    // A fresh engine with a camera at the origin; fighters stand at y -2 with their hurt box at y -1.
    static Character Fresh(params float[] fighterXs)
    {
        PlayerLoop.Clear();
        new GameObject("Main Camera").AddComponent<Camera>();
        // Fighters are named by index, F0, F1 and so on, which is how Fighter("F1") later finds
        // the second one.
        Character[] fighters = fighterXs.Select((x, i) => KitExample.Spawn("F" + i, x)).ToArray();
        // One step before returning lets the spawned fighters run their first frame before a test
        // changes their state or blood.
        PlayerLoop.Step();
        return fighters.FirstOrDefault();
    }

    /// <summary>
    /// Distance 20 at speed 10 gives the shot a two-second life, which the first shot test checks;
    /// damage boxes are named in one string separated by "|".
    /// </summary>
    static ProjectileData Shot(string boxes = "hit|burn", PassThroughType pass = PassThroughType.NotPass, int maxPassiveNum = 1) => new ProjectileData
    {
        resourcePath = "Prefab/Projectile/Shot", colliderStartOffset = new Vector3(1, 0.5f, 0), distance = 20, speed = 10,
        damageBoxs = boxes, toneName = "shot", boxType = BoxType.Circle, boxSize = new Vector2(0.5f, 0.5f),
        targetType = TargetType.Enemy, passThroughType = pass, maxPassiveNum = maxPassiveNum
    };

    static void Fire(ProjectileData data, Character from, Vector3 at) => Projectile.CreateProjectile(data, from, at, Vector3.right * 10, 1);

    static Character Fighter(string name) => GameObject.Find(name).GetComponent<Character>();

    [Fact]
    public void KnockUpRisesToBlastHeightDriftsAndLands()
    {
        Character c = Fresh(0);
        c.State = CharacterState.BeatUp;
        float top = c.transform.position.y;
        int frames = 0;
        while (c.State == CharacterState.BeatUp && frames++ < 300)
        {
            if (frames == 5) Assert.False(c.GetComponent<BlastUpMovement>().LosingControl()); // refused mid-air: no relaunch
            PlayerLoop.Step();
            top = Mathf.Max(top, c.transform.position.y);
        }
        Assert.Equal(CharacterState.Ground, c.State);
        Assert.Equal(1, top, 0.02);                              // -2 + blastHeight 3
        Assert.Equal(-2, c.transform.position.y);
        // The expected x counts each stepped frame as 1/30 s: for example, 45 frames in the air
        // would give x = 2 * 45 / 30 = 3.
        Assert.Equal(2.0 * frames / 30, c.transform.position.x, 0.001); // speed 2 to the right
    }

    [Fact]
    public void DamageHoldsStillWithOpponentWalk()
    {
        Character c = Fresh(1);
        c.State = CharacterState.Damage;
        PlayerLoop.Run(1);
        Assert.Equal(new Vector3(1, -2, 0), c.transform.position);
        Assert.Equal(AnimationState.opponent_walk, c.GetComponent<DamageMovement>().AnimationState);
    }

    [Fact]
    public void CureHealsEachIntervalUntilItsDurationEnds()
    {
        Character c = Fresh(0);
        c.Blood = 20;
        // Traced through the asserts: a heal of 10 lands on the first step (20 to 30), another at
        // 1 s (40) and a last at 2 s (50); the next would fall at 3 s, past the 2.5 s duration, so
        // the buff is gone by then.
        c.gameObject.AddComponent<BuffCure>().Init(new BuffData { duration = 2.5f, interval = 1, value = 10 }, c);
        PlayerLoop.Step();
        Assert.Equal(30, c.Blood);
        PlayerLoop.Run(1.1f);
        Assert.Equal(40, c.Blood);
        PlayerLoop.Run(2);
        Assert.Equal(50, c.Blood);
        Assert.Null(c.GetComponent<BuffCure>());
    }

    [Fact]
    public void CureStopsAtMaxBloodAndSkipsTheDead()
    {
        Character alive = Fresh(0, 3), dead = Fighter("F1");
        alive.Blood = 95;
        dead.Blood = 0;
        foreach (Character c in new[] { alive, dead })
            c.gameObject.AddComponent<BuffCure>().Init(new BuffData { duration = 5, interval = 0.1f, value = 10 }, c);
        PlayerLoop.Run(1);
        Assert.Equal(100, alive.Blood);
        Assert.Equal(0, dead.Blood);
    }

    [Fact]
    public void ShotHitsTheOpponentWithItsDamageBoxes()
    {
        Character hero = Fresh(-4, 2), enemy = Fighter("F1");
        string tone = Host.Printed(() => Fire(Shot(), hero, new Vector3(-5, -1.5f, 0)));
        Transform shot = UnityEngine.Object.FindObjectOfType<KitShot>().transform;
        Assert.Equal("tone shot", tone.Trim());
        Assert.Equal(new Vector3(-4, -1, 0), shot.position); // base + offset, inside the shooter's own hurt box
        // At speed 10 the shot covers the 6 units from x -4 to the enemy at x 2 in 0.6 s.
        PlayerLoop.Run(0.6f);
        Assert.Equal(70, enemy.Blood);                       // "hit" at once
        PlayerLoop.Run(0.5f);
        Assert.Equal(60, enemy.Blood);                       // "burn" 0.5 s later
        Assert.Equal(100, hero.Blood);
        Assert.Equal(2, hero.transform.Cast<Transform>().Count(t => t.name == "hit(Clone)"));
        PlayerLoop.Run(1);
        Assert.False(shot.gameObject.activeSelf);             // back in the pool after 2 s
    }

    [Fact]
    public void ShotLastsDistanceOverSpeedAndForgetsItsTargetsWhenReused()
    {
        Character hero = Fresh(-4, 0), enemy = Fighter("F1");
        // DamagePass with a maximum of 3 keeps the shot flying after a hit; distance 10 at speed
        // 10 gives a one-second life.
        ProjectileData data = Shot("hit", PassThroughType.DamagePass, 3);
        data.distance = 10;
        Fire(data, hero, new Vector3(-4, -1.5f, 0));
        Transform shot = UnityEngine.Object.FindObjectOfType<KitShot>().transform;
        PlayerLoop.Run(1.1f);
        Assert.False(shot.gameObject.activeSelf);            // back in the pool after 10 / 10 s
        Assert.Equal(70, enemy.Blood);
        // The pooled object comes back for the second shot and hits the same enemy again (70 to
        // 40), so targets struck during its first use were forgotten.
        Fire(data, hero, new Vector3(-4, -1.5f, 0));
        Assert.True(shot.gameObject.activeSelf);
        PlayerLoop.Run(1);
        Assert.Equal(40, enemy.Blood);
    }

    [Fact]
    public void ShotOffsetTurnsTowardTheShot()
    {
        Character hero = Fresh(-4);
        // Fired straight up, the (1, 0.5) offset turns a quarter turn with the shot into (-0.5,
        // 1), added to the zero base.
        Projectile.CreateProjectile(Shot(), hero, Vector3.zero, Vector3.up * 10, 1);
        Assert.Equal(new Vector3(-0.5f, 1, 0), UnityEngine.Object.FindObjectOfType<KitShot>().transform.position);
    }

    [Fact]
    public void DamagePassStopsAtTheMaxPassiveNumTh()
    {
        // Shooter at x -4, targets at 0, 2 and 4; with maxPassiveNum 2 the shot damages the first
        // two it passes and spares the third.
        Character hero = Fresh(-4, 0, 2, 4);
        Fire(Shot("hit", PassThroughType.DamagePass, 2), hero, new Vector3(-4, -1.5f, 0));
        PlayerLoop.Run(1);
        Assert.Equal(new float[] { 100, 70, 70, 100 }, new[] { hero, Fighter("F1"), Fighter("F2"), Fighter("F3") }.Select(c => c.Blood));
    }

    [Fact]
    public void GroundStopsAShotAndFarRightShotsGoBack()
    {
        Character hero = Fresh(-4, 2);
        // A ground box at (0, -1) lies on the flight line between shooter and enemy, so the enemy
        // keeps full blood and KitShot ends disabled.
        var ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("Ground") };
        ground.transform.position = new Vector3(0, -1, 0);
        ground.AddComponent<BoxCollider2D>();
        Fire(Shot(), hero, new Vector3(-4, -1.5f, 0));
        PlayerLoop.Run(1);
        Assert.Equal(100, Fighter("F1").Blood);
        Assert.False(UnityEngine.Object.FindObjectOfType<KitShot>().enabled);

        // A second shot from far right and above prints "clear" within 0.5 s, after which one
        // KitShot object remains.
        Fire(Shot(), hero, new Vector3(10, 5, 0));
        Assert.Contains("clear", Host.Printed(() => PlayerLoop.Run(0.5f)));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<KitShot>());
    }

    [Fact]
    public void DeathThrowsTheWeaponAndRagdollsTheBody()
    {
        Character c = Fresh(0);
        // 150 damage against 100 blood stops at 0 rather than going negative, and this one hit
        // switches the state to Dead.
        DamageBox.CreateDamageBox(new DamageBoxData { damage = 150 }, null, Vector3.zero, 1, Vector3.zero, null, c);
        Assert.Equal(0, c.Blood);
        Assert.Equal(CharacterState.Dead, c.State);
        Transform weapon = GameObject.Find("deathWeapon(Clone)").transform;
        Assert.Equal(new Vector3(0, -1, 0), weapon.position);   // from skeleton/collider/shenzi
        Assert.True(c.transform.Find("skeleton").GetComponent<SkeletonRagdoll2D>().IsActive);
        // This bone is expected in Override mode after death and at x -3.8 after 1.1 s, having
        // moved left with the thrown body.
        Transform touying = c.transform.Find("skeleton/SkeletonUtility-Root/root/touying");
        Assert.Equal(SkeletonUtilityBone.Mode.Override, touying.GetComponent<SkeletonUtilityBone>().mode);
        Assert.All(c.GetComponentsInChildren<Collider2D>(), col => Assert.Equal(LayerMask.NameToLayer("MajorCharacterDeath"), col.gameObject.layer));
        Assert.True(c.transform.Find("skeleton/shenzi").GetComponent<Rigidbody2D>().velocity.x < 0);
        PlayerLoop.Run(1.1f);
        Assert.Equal(-3.8, touying.position.x, 0.001);
        Assert.True(weapon.position.x < -1);
    }

    [Fact]
    public void TestLogsTheArrowKeysAsMinusOneZeroOrOne()
    {
        PlayerLoop.Clear();
        var go = new GameObject("Input");
        go.AddComponent<LeftRightButtonInput>();
        go.AddComponent<global::Test>();
        // Each call presses the given keys, steps once and returns the trimmed printed line, so
        // one call checks one logged value.
        string Frame(params KeyCode[] keys) => Host.Printed(() =>
        {
            foreach (KeyCode k in keys) Input.PressKey(k);
            PlayerLoop.Step();
        }).Trim();
        Assert.Equal("-1", Frame(KeyCode.LeftArrow));
        Assert.Equal("1", Frame(KeyCode.RightArrow));
        Assert.Equal("0", Frame());
        Assert.Equal("0", Frame(KeyCode.LeftArrow, KeyCode.RightArrow));
    }

    [Fact]
    public void GizmosOutlineTheirColliderInObjectSpace()
    {
        PlayerLoop.Clear();
        Gizmos.Drawn.Clear();
        var box = new GameObject("Box");
        box.transform.position = new Vector3(2, 1, 0);
        // Size (2, 4) about (2, 1) spans x 1 to 3 and y -1 to 3, giving the bottom edge (1, -1) to
        // (3, -1) and top edge (3, 3) to (1, 3) checked below.
        box.AddComponent<BoxCollider2D>().size = new Vector2(2, 4);
        box.AddComponent<DamageBoxGizmo>();
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/Projectile/Shot")).transform.position = new Vector3(-3, 0, 0);
        // One whose collider came after OnEnable, as in edit mode, and one with no collider.
        var late = new GameObject("Late");
        late.AddComponent<ProjectileGizmo>();
        late.AddComponent<BoxCollider2D>();
        new GameObject("Bare").AddComponent<DamageBoxGizmo>();
        Assert.Equal("", Host.Printed(PlayerLoop.DrawGizmos));
        var lines = Gizmos.Drawn.Where(s => s.kind == "line").ToList();
        // Eight lines: four edges for Box and four for Late, whose collider came after its gizmo;
        // Bare draws nothing and the shot prefab draws a sphere.
        Assert.Equal(8, lines.Count);
        Assert.Contains(lines, l => l.from == new Vector3(1, -1, 0) && l.to == new Vector3(3, -1, 0));
        Assert.Contains(lines, l => l.from == new Vector3(3, 3, 0) && l.to == new Vector3(1, 3, 0));
        Assert.Single(Gizmos.Drawn, s => s.kind == "sphere" && s.from == new Vector3(-3, 0, 0) && s.radius == 0.25f);
        Assert.Equal("BlastUp", DamageType.BlastUp.AsString());
    }
}
