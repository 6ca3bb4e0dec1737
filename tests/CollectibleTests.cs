/*
 * Level tests for pickups. Each test moves the hero with Place or the Forward and Stop buttons,
 * lets game time run with Wait or WaitUntil, and then checks score, item total, health, sprites,
 * the last effect sound and saved stars. The numbers link across tests: the level counts 70 items
 * at the start, the crate's coins raise that to 80, and scoring all 80 wins with three stars.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollectibleTests : LevelTest
{
    static SceneController Scene { get { return SceneController.Instance; } }

    /// <summary>
    /// The hero is put at x and the Forward button is clicked, so he sets off from there into
    /// whatever lies ahead.
    /// </summary>
    static void WalkFrom(float x)
    {
        Place(Hero.gameObject, x);
        Click("Forward");
    }

    /// <summary>
    /// Damage goes straight through TakeDamage, then half a second of game time passes before the
    /// test goes on.
    /// </summary>
    static void Hurt(float damage)
    {
        Hero.TakeDamage(damage);
        Wait(0.5f);
    }

    [Fact]
    public void J31_Coins_wake_with_their_group_count_up_one_by_one_and_heal()
    {
        // 70 is counted before anything is picked up; J33 and J10 see it rise to 80 once the crate
        // bursts.
        Assert.Equal(70, Scene.totalItemsInScene);
        CollectiblesController[] group = Find<CollectGroupController>("Coins").collects;
        Assert.All(group, c => Assert.False(c.GetComponent<Collider2D>().enabled || c.GetComponent<Animator>().enabled));
        Hurt(40);
        WalkFrom(2);
        // The first coin's collider turning on is the sign that the whole group has woken.
        WaitUntil(() => group[0]._col.enabled);
        Assert.All(group, c => Assert.True(c.GetComponent<Collider2D>().enabled && c.GetComponent<Animator>().enabled));

        var scores = new List<int> { 0 };
        // Each distinct score is recorded as it changes. The loop stops once 40 is reached and the
        // gem is gone, or after 250 waits of 0.02 s, about 5 s.
        for (int i = 0; i < 250 && (scores.Last() < 40 || Find("gem") != null); i++)
        {
            Wait(0.02f);
            if (Scene.Score != scores.Last()) scores.Add(Scene.Score);
        }
        // Range(0, 41) is 0, 1, … 40, so the score must climb by exactly one per item, never
        // skipping a value.
        Assert.Equal(Enumerable.Range(0, 41), scores);
        Assert.Equal("40", Find<Text>("Score").text);
        // 85 is higher than what Hurt(40) left, so the pickups healed the hero on the way.
        Assert.Equal(85, Hero.Health);
        Assert.True(Count("pick_effect(Clone)") > 0);
        // The last effect clip is the gem's, so the gem was the final thing taken.
        Assert.Equal("pick_gem", SoundManager.Instance.efxSource.clip.name);
        Assert.Null(Find("coin"));
    }

    [Fact]
    public void J32_Potion_heals_by_its_value_and_is_not_in_the_total()
    {
        Hurt(40);
        WalkFrom(17);
        WaitUntil(() => Find("potion") == null);
        Assert.Equal(80, Hero.Health);
        Assert.Equal(0, Scene.Score);
        // The potion leaves both score and total unchanged.
        Assert.Equal(70, Scene.totalItemsInScene);
    }

    [Fact]
    public void J33_Chest_opens_once_and_crate_bursts_into_coins_that_score()
    {
        WalkFrom(20);
        WaitUntil(() => Find<ChestController>("Chest").open);
        Assert.Equal("chest_open", Find<SpriteRenderer>("Chest").sprite.name);
        Assert.Equal("pick_chest", SoundManager.Instance.efxSource.clip.name);
        Place(Hero.gameObject, 18);
        Place(Hero.gameObject, 21);
        // Stepping off to 18 and back onto 21 does not open the chest again, so there is still one
        // effect.
        Assert.Equal(1, Count("chest_effect(Clone)"));

        WaitUntil(() => Find("Crate") == null);
        Wait(0.02f);
        // One frame after the crate is gone, exactly one debris object has been spawned.
        Assert.Equal(1, Count("crate_debris(Clone)"));
        GameObject coins = Find("crate_coins(Clone)");
        Assert.Same(Find("Ground").transform, coins.GetComponent<ParticleSystem>().collision.GetPlane(0));
        Assert.Equal(80, Scene.totalItemsInScene);
        var shown = new HashSet<bool>();
        // Sampling for 30 × 0.02 s and seeing the renderer both on and off means the coins blink.
        for (int i = 0; i < 30; i++) { Wait(0.02f); shown.Add(coins.GetComponent<SpriteRenderer>().enabled); }
        Assert.Equal(2, shown.Count);
        // The crate's coins give 10 points, the same 10 they added to the total.
        Assert.Equal(10, Scene.Score);
        Wait(1.5f);
        Assert.Null(Find("crate_coins(Clone)"));
    }

    [Fact]
    public void J34_Captive_is_freed_once_scores_blinks_and_is_removed()
    {
        PeasantController captive = Find<PeasantController>("Captive");
        WalkFrom(26);
        WaitUntil(() => captive.wasFreed);
        Assert.Equal("free", captive.GetComponent<Animator>().GetCurrentStateName(0));
        Assert.Equal("captive_defeat", captive.head_sprite.sprite.name);
        Click("Stop");
        Wait(1.5f);
        Assert.Null(Find("Rope"));
        Assert.Equal(30, Scene.Score);
        Place(Hero.gameObject, 25);
        Place(Hero.gameObject, 27);
        Wait(1.6f);
        Assert.Equal(30, Scene.Score);
        Assert.Null(Find("Captive"));
    }

    [Fact]
    public void J35_Eggs_start_on_the_first_touch_and_are_removed_after_their_delay()
    {
        eggs_controller eggs = Find<eggs_controller>("Eggs");
        WalkFrom(28.5f);
        WaitUntil(() => eggs.worked);
        Assert.True(eggs.GetComponent<Animator>().enabled);
        Assert.Equal("ufo", eggs.GetComponent<AudioSource>().PlayingClips().Single().name);
        Wait(2.1f);
        Assert.Null(Find("Eggs"));
    }

    [Fact]
    public void J10_Winning_after_collecting_everything_lights_three_coins_and_saves_three_stars()
    {
        WalkFrom(10);
        Wait(4.8f);
        Assert.Equal(80, Scene.totalItemsInScene);
        // Put at 108 with all items taken, he wins: 80 scored of 80 counted gives three stars and
        // "100 / 100 %".
        Place(Hero.gameObject, 108);
        Wait(1f);
        Assert.Equal(80, Scene.Score);
        Assert.Equal(3, PlayerPrefs.GetInt("level_persent_1"));
        Wait(7.5f);
        WinCanvasController counter = Find<WinCanvasController>("WinCanvas");
        Assert.All(counter.coins, c => Assert.Equal(counter.color_on, c.color));
        Assert.Equal("100 / 100 %", Find<Text>("FinalScore").text);
    }
}
