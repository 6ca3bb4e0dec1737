/*
 * Level tests for enemies and shooting. The hero is put at chosen x positions, and the Fire, Stop
 * and Inventory buttons are clicked. Game time then runs until enemy state, health, weapons or
 * spawned objects match what the test expects. Enemies start switched off, so most tests first
 * wake one with Approach. The asserts trace the damage: a melee blow takes 25, an enemy shot 10,
 * and a hero shot 35 from an enemy's 100.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : LevelTest
{
    static MyEnemyController Enemy(string name) { return Find<MyEnemyController>(name); }

    // Ten units off, the enemy group switches the enemy on, as when the hero walks up to it;
    // the orc is approached from the right, out of the way of the ranged enemy's first shot.
    static void Approach(string enemy, float x, float from = -10)
    {
        Place(Hero.gameObject, Find(enemy).transform.position.x + from);
        Wait(0.2f);
        // After the wake-up wait, the hero jumps straight to the spot the test needs.
        Place(Hero.gameObject, x);
    }

    [Fact]
    public void J16_Bullets_blink_out_on_other_things_and_are_gone_after_a_second_or_out_of_sight()
    {
        Click("Forward");
        Click("Fire");
        Wait(0.3f);
        Assert.Equal(1, Count("bullet(Clone)"));
        Wait(0.9f);
        // A bullet fired while walking is still there at 0.3 s and gone by 1.2 s.
        Assert.Equal(0, Count("bullet(Clone)"));

        Click("Stop");
        Click("Fire");
        Wait(0.3f);
        Place(Find("bullet(Clone)"), 20, 1.1f);
        // A bullet moved to x 20, y 1.1 disappears.
        Assert.Equal(0, Count("bullet(Clone)"));

        Place(Hero.gameObject, -9.5f, -1.5f);
        Click("Fire");
        var seen = new HashSet<bool>();
        for (int i = 0; i < 20; i++)
        {
            Wait(0.02f);
            GameObject bullet = Find("bullet(Clone)");
            if (bullet != null) seen.Add(bullet.GetComponent<SpriteRenderer>().enabled);
        }
        // Fired from (-9.5, -1.5), the bullet is seen both shown and hidden over 20 frames, so it
        // blinks out instead of vanishing at once.
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void J18_Knife_replaces_the_gun_near_an_enemy_kills_with_one_blow_and_gives_the_gun_back()
    {
        Approach("Roar", 88.7f);
        Wait(0.2f);
        // At 88.7, close to Roar, the knife is out and the thompson is kept as the weapon to
        // return to.
        Assert.Equal(Weapon.WeaponType.knife, Weapons.currentWeapon.weaponType);
        Assert.Equal(Weapon.WeaponType.thompson, Weapons.previousWeapon.weaponType);
        // The inventory saves the slot of the gun that the knife stands in for, and a gun chosen for
        // that slot is the one that comes back after the knife.
        Click("Inventory");
        // Slot 0 is the gun the knife stands in for; choosing ppsh replaces it.
        Assert.Equal(0, GameManager.Instance.choosenWeapon);
        Click("ppsh");
        Click("Inventory");
        Wait(0.2f);
        Assert.Equal(Weapon.WeaponType.knife, Weapons.currentWeapon.weaponType);
        Click("Fire");
        // A single Fire with the knife kills Roar; 0.3 s later the ppsh is back and the knife is
        // hidden.
        Assert.True(Enemy("Roar").dead);
        Wait(0.3f);
        Assert.Equal(Weapon.WeaponType.ppsh, Weapons.currentWeapon.weaponType);
        Assert.False(Weapons.knife.gameObject.activeSelf);
    }

    [Fact]
    public void J21_Patrol_idles_and_patrols_turns_at_points_raises_dust_and_wakes_when_near()
    {
        Wait(0.2f);
        Assert.False(Find("Roar").activeSelf);
        Assert.False(Enemy("Orc").enabled);
        Place(Hero.gameObject, 70);
        Wait(0.2f);
        // Standing at 70 is not close enough to switch Roar on.
        Assert.False(Find("Roar").activeSelf);
        Approach("Roar", 68);
        Assert.True(Find("Roar").activeSelf);
        Assert.True(Enemy("Orc").enabled && Find<Collider2D>("Orc").enabled);
        Assert.Equal(RigidbodyType2D.Dynamic, Find<Rigidbody2D>("Orc").bodyType);

        MyEnemyController roar = Enemy("Roar");
        var states = new HashSet<MyEnemyController.CharacterStates>();
        var directions = new HashSet<float>();
        int dust = 0;
        // 400 × 0.02 s gives 8 s of samples, long enough to see idle and patrol, both walking
        // directions (velocityX of 1 and -1) and dust.
        for (int i = 0; i < 400; i++)
        {
            Wait(0.02f);
            states.Add(roar._currentState);
            directions.Add(roar._movementSettings.velocityX);
            dust = System.Math.Max(dust, Count("enemy_dust(Clone)"));
        }
        Assert.Contains(MyEnemyController.CharacterStates.idle, states);
        Assert.Contains(MyEnemyController.CharacterStates.patrol, states);
        Assert.Equal(new HashSet<float> { 1f, -1f }, directions);
        // Roar stays between its patrol turning points, inside 86.5 to 93.5.
        Assert.InRange(roar.transform.position.x, 86.5f, 93.5f);
        Assert.True(dust > 0);
    }

    [Fact]
    public void J22_Ranged_enemy_shoots_toward_the_ally_faces_the_hero_and_shoots_again_after_its_delay()
    {
        // The first shot, at the level start, is at the ally on its left.
        Assert.Equal(-8f, Find<projectileController>("enemy_bullet(Clone)").velocity.x);
        Approach("Goblin", 56);
        Wait(0.2f);
        MyEnemyController goblin = Enemy("Goblin");
        Assert.False(goblin._movementSettings.facingRight);
        WaitUntil(() => Find("enemy_bullet(Clone)") != null, 2.5f);
        // While shooting, the goblin stands still.
        Assert.Equal(Vector2.zero, goblin._movementSettings.velocity);
        Assert.True(goblin.GetComponent<GoblinAttackController>().fire_effect.isPlaying);
        WaitUntil(() => Hero.Health == 90, 3f);
        float first = Time.time;
        WaitUntil(() => Hero.Health == 80, 3f);
        // The hero loses 10 per shot, from 90 to 80, and the two hits come at least 1.5 s apart.
        Assert.True(Time.time - first >= 1.5f);

        // With the ally gone, a goblin walking right turns to the hero behind it before it shoots.
        Place(Hero.gameObject, 48);
        WaitUntil(() => Find("Ally") == null, 30f);
        // Waits up to 15 s for a goblin that may attack, is patrolling and is walking right, so
        // the hero can be put 4 units behind it.
        WaitUntil(() => goblin.canAttack && goblin._currentState == MyEnemyController.CharacterStates.patrol && goblin._movementSettings.velocity.x > 0, 15f);
        Place(Hero.gameObject, goblin.transform.position.x - 4);
        Wait(0.2f);
        Assert.False(goblin._movementSettings.facingRight);
    }

    [Fact]
    public void J23_Melee_enemies_hit_once_a_loop_while_near_patrol_when_he_leaves_and_attack_again_when_he_is_back()
    {
        MyEnemyController orc = Enemy("Orc");
        Approach("Orc", 76.2f, 20);
        WaitUntil(() => Hero.Health == 75, 2f);
        Wait(0.9f);
        // Approached from 20 units to the right, the orc hits once for 25, then again within a
        // loop of about 0.9 s, leaving 50.
        Assert.Equal(50, Hero.Health);
        // He leaves in the middle of a loop, just after a blow, and comes back.
        Place(Hero.gameObject, 70);
        Wait(0.2f);
        Assert.NotEqual(MyEnemyController.CharacterStates.attack, orc._currentState);
        Place(Hero.gameObject, orc.transform.position.x + 1.2f);
        // Back within 1.2 units, the orc attacks again and the hero drops to 25.
        WaitUntil(() => Hero.Health == 25, 2f);

        // The next blow is expected to leave 75, so this brings the hero back to 100.
        Hero.AddHealth(100);
        Approach("Roar", 84);
        Place(Hero.gameObject, Find("Roar").transform.position.x - 1.2f);
        WaitUntil(() => Hero.Health == 75, 2f);
        Wait(1.1f);
        Assert.Equal(50, Hero.Health);
        Place(Hero.gameObject, 84);
        Wait(0.2f);
        Assert.NotEqual(MyEnemyController.CharacterStates.attack, Enemy("Roar")._currentState);
        Wait(2f);
        // For 2 s after he steps away to 84, Roar does no damage.
        Assert.Equal(50, Hero.Health);
        Place(Hero.gameObject, Find("Roar").transform.position.x - 1.2f);
        WaitUntil(() => Hero.Health == 25, 2f);
    }

    [Fact]
    public void J23_Orc_does_not_hit_the_hero_in_the_air()
    {
        Approach("Orc", 75.8f, 20);
        for (int i = 0; i < 150; i++)
        {
            // Each time the hero drops below y 0.5 he is put back at y 1, so over 150 frames of
            // 0.02 s he stays in the air above the orc.
            if (Hero.transform.position.y < 0.5f) Place(Hero.gameObject, 75.8f, 1f);
            else Wait(0.02f);
        }
        Assert.Equal(MyEnemyController.CharacterStates.attack, Enemy("Orc")._currentState);
        // The orc is in its attack state, yet the hero is untouched while airborne.
        Assert.Equal(100, Hero.Health);
        Wait(2f);
        // Once he is let fall, the orc hits him within 2 s.
        Assert.True(Hero.Health < 100);
    }

    [Fact]
    public void J24_Enemy_is_hit_turns_to_the_hero_then_dies_blinks_and_is_removed()
    {
        Approach("Roar", 84);
        MyEnemyController roar = Enemy("Roar");
        Wait(2f);
        Assert.IsType<AnimatorOverrideController>(roar._animator.runtimeAnimatorController);
        // Roar's override controller uses one of the death clips listed by ResourcesController.
        Assert.Contains(((AnimatorOverrideController)roar._animator.runtimeAnimatorController)["enemy_death"], ResourcesController._Instance.enemyDeaths);
        // Roar is turned to face right, away from the hero standing left of it, so the hit can be
        // seen to turn it back.
        roar._movementSettings.facingRight = true;
        Click("Fire");
        WaitUntil(() => roar.Health < 100);
        // One shot takes 35, from 100 to 65; the two further shots (65 to 30, then below zero)
        // kill it.
        Assert.Equal(65, roar.Health);
        Assert.Equal("hit", roar._animator.GetCurrentStateName(0));
        Assert.StartsWith("enemy_hit", SoundManager.Instance.efxSource.clip.name);
        Wait(0.5f);
        Assert.False(roar._movementSettings.facingRight);

        for (int i = 0; i < 2; i++) { Click("Fire"); Wait(0.3f); }
        WaitUntil(() => roar.dead);
        Assert.Equal("head_defeat", roar.head.GetComponent<SpriteRenderer>().sprite.name);
        // A dead enemy's collider is disabled and its body is no longer simulated.
        Assert.False(roar.GetComponent<Collider2D>().enabled || roar.GetComponent<Rigidbody2D>().simulated);
        Assert.StartsWith("enemy_death", SoundManager.Instance.efxSource.clip.name);
        var shown = new HashSet<bool>();
        // Roar is only sampled while it still exists; seeing the renderer both on and off means it
        // blinks before it is removed.
        for (int i = 0; i < 100; i++) { Wait(0.02f); if (roar) shown.Add(roar.GetComponent<SpriteRenderer>().enabled); }
        Assert.Equal(2, shown.Count);
        Wait(2f);
        Assert.Null(Find("Roar"));
    }

    [Fact]
    public void J25_Ally_loses_health_to_enemy_shots_until_it_is_gone()
    {
        Approach("Goblin", 40);
        AllyController ally = Find<AllyController>("Ally");
        Wait(4f);
        // Within 4 s the goblin's shots have hurt the ally, and within 20 s more the ally is gone.
        Assert.True(ally.health < 100);
        Wait(20f);
        Assert.Null(Find("Ally"));
    }
}
