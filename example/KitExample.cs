/*
 * Runs a scripted fight on the combat kit and logs what it shows. Spawn builds two fighters from
 * one prefab. Run then knocks the enemy up and follows its height until it leaves that state,
 * heals the hero with a timed cure, and fires Shot at the enemy once a second until it dies.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

/// <summary>The example's shot: it looks for hurt boxes, defence and ground, as SetLayerMask is meant for.</summary>
public class KitShot : Projectile
{
    protected override void SetLayerMask()
    {
        // Ground layer for the shot, kept apart from the mask below.
        targetGroundLayer = LayerMask.NameToLayer("Ground");
        layerMask = LayerMask.GetMask("HurtBox", "Ground", "Defence");
    }
}

/// <summary>A short scripted fight that uses the combat kit as a game would.</summary>
public static class KitExample
{
    /// <summary>
    /// Flies at 10 along the direction it is given. The hero shoots with a velocity of
    /// Vector3.right * speed.
    /// </summary>
    public static readonly ProjectileData Shot = new ProjectileData
    {
        resourcePath = "Prefab/Projectile/Shot", colliderStartOffset = new Vector3(0.5f, 0, 0), distance = 20, speed = 10,
        damageBoxs = "hit|burn", toneName = "shot", boxType = BoxType.Circle, boxSize = new Vector2(0.5f, 0.5f),
        targetType = TargetType.Enemy, passThroughType = PassThroughType.NotPass, maxPassiveNum = 1
    };

    public static void Run()
    {
        // Clears the loop first, so a run after Host.Start does not step that scene's objects too.
        PlayerLoop.Clear();
        new GameObject("Main Camera").AddComponent<Camera>();
        Character hero = Spawn("Hero", -4);
        Character enemy = Spawn("Enemy", 2);
        // This step runs each Character's Start, which takes y = -2 from Spawn as the ground
        // height.
        PlayerLoop.Step();

        enemy.State = CharacterState.BeatUp;
        float top = enemy.transform.position.y;
        // Steps one frame at a time and keeps the highest y seen. The loop ends once the
        // character's own movement changes State.
        while (enemy.State == CharacterState.BeatUp)
        {
            PlayerLoop.Step();
            top = Mathf.Max(top, enemy.transform.position.y);
        }
        Debug.Log(string.Format("Enemy knocked up from y=-2 to y={0:0.00}, landed at {1}, back to {2}", top, enemy.transform.position, enemy.State));

        hero.Blood = 40;
        hero.gameObject.AddComponent<BuffCure>().Init(new BuffData { duration = 2.5f, interval = 1, value = 25 }, hero);
        Debug.Log("Hero at 40 blood gets a cure of 25 a second for 2.5 s");
        // Three seconds covers the 2.5 s cure, so the log below can tell whether the BuffCure
        // component has gone.
        PlayerLoop.Run(3);
        Debug.Log("Hero blood " + hero.Blood + " of " + hero.CharacterData.MaxBlood + (hero.GetComponent<BuffCure>() == null ? ", cure over" : ""));

        while (enemy.State != CharacterState.Dead)
        {
            Debug.Log("Hero shoots");
            Projectile.CreateProjectile(Shot, hero, hero.transform.position + Vector3.up, Vector3.right * Shot.speed, 1);
            // One second per shot gives each projectile time to cover the 6 units from x = -4 to x
            // = 2 at speed 10.
            PlayerLoop.Run(1);
            Debug.Log("Enemy blood " + enemy.Blood);
        }
        PlayerLoop.Run(1);
        Debug.Log("Enemy is " + enemy.State + ": weapon thrown to " + GameObject.Find("deathWeapon(Clone)").transform.position
            + ", touying bone at " + enemy.transform.Find("skeleton/SkeletonUtility-Root/root/touying").position
            + ", hurt box on layer " + enemy.transform.Find("HurtBox").gameObject.layer);
    }

    public static Character Spawn(string name, float x)
    {
        // The prefab's Character Awake runs here, before the position is set. Start runs on the
        // next step, so it sees y = -2.
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("Prefab/Character/Fighter"));
        go.name = name;
        go.transform.position = new Vector3(x, -2, 0);
        return go.GetComponent<Character>();
    }
}
