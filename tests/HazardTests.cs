/*
 * Tests level 1's hazards on top of the level fixture: the trap, the mine, the scripted bombing,
 * the machine-gun prop and the camera shake. Each test moves the hero or the ally with Place and
 * steps frames with Wait or WaitUntil. It then reads health, counts of spawned clones and the
 * clips now playing, to check that a hazard strikes once, with its sound and its effect.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests : LevelTest
{
    /// <summary>
    /// Name of the current state on layer 0 of the camera's animator; it reads idle or effect_1.
    /// </summary>
    static string CameraState { get { return Hero.GetComponentInChildren<Camera>().GetComponent<Animator>().GetCurrentStateName(0); } }
    static bool Playing(AudioSource source, string clip) { return source.PlayingClips().Any(c => c.name == clip); }

    [Fact]
    public void J26_Trap_wakes_near_the_hero_cycles_and_hits_him_once_when_active()
    {
        trapController trap = Find<trapController>("Trap");
        Assert.False(trap.enabled);
        Place(Hero.gameObject, 45);
        Wait(0.04f);
        Assert.True(trap.enabled && trap.GetComponent<Animator>().enabled);
        var states = new HashSet<trapController.TrapStates>();
        // Samples the trap's state every 0.02 s for 200 frames, 4 s in all, which is long enough
        // to see all four states; at x 45 the hero is near enough to wake the trap but takes no
        // hit.
        for (int i = 0; i < 200; i++) { Wait(0.02f); states.Add(trap.currentState); }
        Assert.Equal(4, states.Count);
        Assert.Equal(100, Hero.Health);

        // At x 40 the active trap reaches him: 100 less one 25-point hit leaves 75, and health is
        // still 75 after the trap has been removed.
        Place(Hero.gameObject, 40);
        WaitUntil(() => Hero.Health < 100);
        Assert.Equal(75, Hero.Health);
        Assert.True(Playing(trap.GetComponent<AudioSource>(), "trap"));
        Assert.True(Playing(SoundManager.Instance.effectSource, "explosion"));
        Assert.Equal(1, Count("boom(Clone)"));
        Wait(3f);
        Assert.Null(Find("Trap"));
        Assert.Equal(75, Hero.Health);
    }

    [Fact]
    public void J27_Mine_hurts_the_hero_or_an_ally_once_and_is_gone()
    {
        Place(Hero.gameObject, 32);
        Click("Forward");
        WaitUntil(() => Hero.Health < 100);
        Assert.Equal(75, Hero.Health);
        Assert.Equal(1, Count("boom(Clone)"));
        Assert.True(Playing(SoundManager.Instance.effectSource, "explosion"));
        Wait(0.2f);
        Assert.Null(Find("Mine"));

        Click("Pause");
        Click("PauseReplay");
        Wait(0.1f);
        AllyController ally = Find<AllyController>("Ally");
        // The replay reload brings the mine back, and the ally placed on it drops from 100 to 75,
        // as the hero did.
        Place(ally.gameObject, 34);
        Wait(0.2f);
        Assert.Equal(75, ally.health);
        Assert.Equal(1, Count("boom(Clone)"));
        Assert.Null(Find("Mine"));
    }

    [Fact]
    public void J28_Bombing_sends_planes_whose_bombs_explode_on_the_ground_near_the_hero()
    {
        // Set before the replay so that the reloaded level has a single bombing delay of 3 s; the
        // 30 s wait gives room for the reload plus that delay.
        ResourcesController._Instance.DelayBombing = new List<float> { 3f };
        Click("Pause");
        Click("PauseReplay");
        Wait(0.1f);
        WaitUntil(() => Find("plane(Clone)") != null, 30f);
        GameObject plane = Find("plane(Clone)");
        Assert.Equal(6.8f, plane.transform.position.y);
        // The plane appears at height 6.8, 14 units to one side of the hero, checked to one
        // decimal place.
        Assert.Equal(14f, Mathf.Abs(plane.transform.position.x - Hero.transform.position.x), 1);
        WaitUntil(() => Find("bomb(Clone)") != null);
        WaitUntil(() => Find("explosion(Clone)") != null);
        Assert.True(Hero.Health < 100);
        WaitUntil(() => !plane, 10f);
    }

    [Fact]
    public void J29_Machine_gun_shows_its_prop_and_walks_its_shots_towards_the_hero()
    {
        Find<BombingController>("Bombing").enemyProps.StartCoroutine("PlayProps");
        Assert.True(Find("MachineGun").activeSelf);
        Assert.True(Find<Canvas>("EnemyPropsCanvas").enabled);
        Assert.True(Playing(SoundManager.Instance.effectSource, "machine_gun_reload"));
        var shots = new List<float>();
        for (int i = 0; i < 100; i++)
        {
            Wait(0.02f);
            foreach (GameObject shot in Engine.Objects.Where(o => o.name == "machine_gun_hit(Clone)"))
                if (!shots.Contains(shot.transform.position.x)) shots.Add(shot.transform.position.x);
        }
        // Each x is recorded once, in order of first appearance: six hits 1.5 apart, from -4 to
        // 3.5.
        Assert.Equal(new[] { -4f, -2.5f, -1f, 0.5f, 2f, 3.5f }, shots);
        Assert.Equal(80, Hero.Health);
        Wait(1f);
        Assert.False(Find("MachineGun").activeSelf);
        Assert.False(Find<Canvas>("EnemyPropsCanvas").enabled);
    }

    [Fact]
    public void J30_Camera_shakes_at_an_explosion()
    {
        Assert.Equal("idle", CameraState);
        // Placing the hero on the mine at 33.5 starts the shake, which returns to idle within 0.7
        // s.
        Place(Hero.gameObject, 33.5f);
        Wait(0.1f);
        Assert.Equal("effect_1", CameraState);
        Wait(0.6f);
        Assert.Equal("idle", CameraState);
    }
}
