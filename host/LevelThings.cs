/*
 * Adds the level's enemies and ally, hazards and collectibles, called in that order at the end of
 * LevelScene.Build. Enemy gives every enemy the same body, collider, animator, controller, dust
 * trail and pair of patrol points. Enemies then adds each enemy's own attack script, and switches
 * the orc off. Effect prefabs are made once per method and shared: the dust among the three
 * enemies, the explosion between the trap and the mine, and the sparkle among all the
 * collectibles.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameHost.Build;

namespace GameHost
{
    // The level's enemies and ally, hazards and collectibles, placed as LevelScene's comment says.
    public static partial class LevelScene
    {
        static void Enemies()
        {
            // One dust prefab serves the trails of all three enemies.
            GameObject dust = Effect("enemy_dust");
            GameObject ally = Obj("Ally", null, 55, 0, "Ally", AllyLayer);
            Sprite(ally, "ally");
            // A little below the ground's top, so that the enemies' ray along the ground finds it.
            Box(ally, 0.8f, 1.8f, 0.8f);
            // The ally is kinematic with gravity scale 0, so it holds its place at x = 55.
            Body(ally, RigidbodyType2D.Kinematic, 0f);
            ally.AddComponent<AllyController>();

            // The goblin stands at x = 60. Its attack clip lasts 0.5 seconds and its attack
            // distance is 7.
            MyEnemyController goblin = Enemy("Goblin", 60, 0.5f, 7f, dust);
            GoblinAttackController gun = goblin.gameObject.AddComponent<GoblinAttackController>();
            gun.speed_projectile = 8f;
            gun._weapon.hand = Obj("hand", goblin.transform, 0.5f, 1.2f);
            GameObject flash = Obj("enemy_flash", gun._weapon.hand.transform);
            gun.fire_effect = flash.AddComponent<ParticleSystem>();
            Sprite(flash, "enemy_flash");
            gun.flash_materials = new List<Material> { Art.Material("enemy_flash_1"), Art.Material("enemy_flash_2") };
            // The enemy bullet's mask is 512 | 2048 | 256 = 2816: the player, the ally and the
            // ground. Each hit deals 25. Its sprite is visible from the start, because Bullet
            // enables the renderer for enemy shooters.
            gun._weapon.projectile = Bullet("enemy_bullet", projectileController.shooter.enemy, 1 << PlayerLayer | 1 << AllyLayer | 1 << GroundLayer, 25);
            // The goblin's attack state is entered on "shoot".
            goblin.GetComponent<Animator>().runtimeAnimatorController.AddTransition(0, null, "attack", "shoot");

            MyEnemyController orc = Enemy("Orc", 75, 0.8f, 1.5f, dust);
            orc.gameObject.AddComponent<OrckAttackController>();
            orc.gameObject.AddComponent<viewerTest>().distance = 12f;
            // The orc is dormant while its controller, animator and collider are off and its body
            // is kinematic, so it neither acts nor falls. viewerTest is given a distance of 12.
            orc.enabled = false;
            orc.GetComponent<Animator>().enabled = false;
            orc.GetComponent<Collider2D>().enabled = false;
            orc.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;

            Enemy("Roar", 90, 1f, 1.5f, dust).gameObject.AddComponent<RoarAttackController>();

            // The group gets an enable distance of 15 and a larger disable distance of 25.
            EnemyGroupController group = Obj("EnemyGroup").AddComponent<EnemyGroupController>();
            group.enableDistance = 15f;
            group.disableDistance = 25f;
        }

        static MyEnemyController Enemy(string name, float x, float attackLength, float distanceToAttack, GameObject dust)
        {
            GameObject go = Obj(name, null, x, 0, "Enemy", EnemyLayer);
            // The sprite and clip names use the lower-cased enemy name, so "Goblin" gives the
            // sprite "goblin" and clips such as "goblin_idle".
            Sprite(go, name.ToLower());
            Box(go, 0.8f, 1.8f, 0.9f);
            // The gravity scale of 60 is much higher than the hero's 2.
            Body(go, RigidbodyType2D.Dynamic, 60f);
            Animator(go, name.ToLower() + "_", ("idle", 1f), ("patrol", 1f), ("attack", attackLength), ("hit", 0.4f), ("flee", 1f))
                .runtimeAnimatorController.AddState(0, "death", Art.Anim("enemy_death", 1f));

            MyEnemyController enemy = go.AddComponent<MyEnemyController>();
            enemy.distanceToAttack = distanceToAttack;
            enemy.attackTimeToCheckHit = 0.5f;
            // 1 << 11 = 2048, the ally layer.
            enemy.leyerMask = 1 << AllyLayer;
            enemy._movementSettings.velocityX = 1f;
            enemy._movementSettings.speedX = 1.5f;
            enemy._movementSettings.timeIdle = 2f;
            enemy._movementSettings.timePatrol = 2f;
            enemy._movementSettings.facingRight = true;
            enemy.time_before_fade = 1f;
            enemy.time_before_destroy = 3f;
            enemy.time_blink = 0.1f;
            enemy.head = Obj("head", go.transform, 0, 1.6f);
            Sprite(enemy.head, "head_normal");
            enemy.head_normal = Art.Sprite("head_normal");
            enemy.head_wink = Art.Sprite("head_wink");
            enemy.head_defeat = Art.Sprite("head_defeat");
            enemy.wink_time = new List<float> { 2f, 3f };

            TrailController trail = go.AddComponent<TrailController>();
            trail.trail = dust;
            trail.destroy_delay = 0.5f;
            trail.spawn_delay = 0.3f;
            trail.offset = new Vector3(0, 0.1f, 0);
            // Two trigger points sit 3 units either side of the enemy, for example at 57 and 63
            // for the goblin. Each spans y 0 to 2. All of them share the name "PatrolPoint", so a
            // name alone cannot tell them apart.
            Box(Obj("PatrolPoint", null, x - 3, 0, "PatrolPoint"), 0.2f, 2f, 1f, true);
            Box(Obj("PatrolPoint", null, x + 3, 0, "PatrolPoint"), 0.2f, 2f, 1f, true);
            return enemy;
        }

        static void Hazards()
        {
            GameObject boom = Effect("boom");
            GameObject trap = Obj("Trap", null, 40, 0.2f);
            Sprite(trap, "trap");
            trap.AddComponent<AudioSource>();
            // The state names are capitalised here, unlike the other animators in this code.
            Animator animator = Animator(trap, "trap_", ("Idle", 1f), ("Loading", 0.5f), ("Active", 0.5f), ("Off", 0.5f));
            RuntimeAnimatorController controller = animator.runtimeAnimatorController;
            // The trap's timer parameters, counted down by its script, drive the cycle.
            controller.AddTransition(0, "Idle", "Loading", null, a => a.GetFloat("TimeIdle") <= 0f);
            controller.AddTransition(0, "Loading", "Active", null, a => a.GetFloat("TimeLoading") <= 0f);
            controller.AddTransition(0, "Active", "Off", null, a => a.GetFloat("TimeActive") <= 0f);
            // Off returns to Idle once TimeIdle is above 0 again.
            controller.AddTransition(0, "Off", "Idle", null, a => a.GetFloat("TimeIdle") > 0f);
            // Both the animator and the trap script start disabled. viewerTestTrap is given a
            // distance of 8.
            animator.enabled = false;
            trapController trapScript = trap.AddComponent<trapController>();
            trapScript.enabled = false;
            trapScript.boomEffect = boom;
            trapScript.idleSt = new List<float> { 1f, 1.5f };
            trapScript.loadingSt = new List<float> { 0.5f };
            trapScript.activeSt = new List<float> { 1f };
            // The starting timers equal the first entry of each list: 1, 0.5 and 1.
            trapScript.TimeIdle = 1f;
            trapScript.TimeLoading = 0.5f;
            trapScript.TimeActive = 1f;
            trapScript.attackLayer = 1 << PlayerLayer;
            trapScript.hitDistance = 2f;
            trapScript.dist = 6f;
            trap.AddComponent<viewerTestTrap>().distance = 8f;

            GameObject mine = Obj("Mine", null, 34, 0);
            Sprite(mine, "mine");
            // The mine is a trigger 0.6 wide covering y 0 to 0.3.
            Box(mine, 0.6f, 0.3f, 0.15f, true);
            mine.AddComponent<SimpleMine>().boomEffect = boom;
        }

        static void Collectibles()
        {
            GameObject sparkle = Effect("pick_effect");
            GameObject group = Obj("Coins");
            group.AddComponent<CollectGroupController>();
            // Four coins at x = 12, 13, 14 and 15, worth 5 each. With the gem at 16, worth 20, the
            // group holds 40 in all.
            for (int i = 0; i < 4; i++) Collectible(group.transform, "coin", 12 + i, CollectiblesController.ItemType.coin, 5, sparkle);
            Collectible(group.transform, "gem", 16, CollectiblesController.ItemType.gem, 20, sparkle);
            // The potion is placed outside the group, so its collider is on from the start. Only
            // the potion gets the "Potion" tag.
            Collectible(null, "potion", 18, CollectiblesController.ItemType.potion, 20, sparkle).tag = "Potion";

            GameObject chest = Obj("Chest", null, 21, 0);
            Sprite(chest, "chest");
            Box(chest, 0.9f, 0.7f, 0.35f, true);
            ChestController chestScript = chest.AddComponent<ChestController>();
            chestScript.open_chest = Art.Sprite("chest_open");
            chestScript.effect = Effect("chest_effect");

            GameObject coins = Effect("crate_coins");
            // The component is added to the object that Effect returned, which is the one the
            // crate keeps in its effects list.
            SpawnCollectibleItem spawn = coins.AddComponent<SpawnCollectibleItem>();
            spawn.itemType = SpawnCollectibleItem.SpawnCollectiblesType.coins;
            spawn.item = 10;
            spawn.timeBeforeDestroy = 2f;
            GameObject crate = Obj("Crate", null, 24, 0);
            Sprite(crate, "crate");
            Box(crate, 0.9f, 0.9f, 0.45f, true);
            CrateController crateScript = crate.AddComponent<CrateController>();
            crateScript.effects = new List<GameObject> { Effect("crate_debris"), coins };
            crateScript.delay_before_destroy = 2f;

            GameObject captive = Obj("Captive", null, 27, 0);
            Sprite(captive, "captive");
            Box(captive, 0.8f, 1.8f, 0.9f, true);
            Animator(captive, "captive_", ("tied", 1f), ("free", 1f));
            PeasantController peasant = captive.AddComponent<PeasantController>();
            peasant.head = Obj("head", captive.transform, 0, 1.6f);
            Sprite(peasant.head, "captive_head");
            peasant.head_normal = Art.Sprite("captive_head");
            peasant.head_wink = Art.Sprite("captive_wink");
            peasant.head_defeat = Art.Sprite("captive_defeat");
            peasant.wink_time = new List<float> { 2f, 3f };
            peasant.before_blink = 0.5f;
            peasant.before_delete = 3f;
            peasant.rope = Obj("Rope", captive.transform, 0, 0.9f);
            Sprite(peasant.rope, "rope");
            // The freed captive's Item holds 30.
            captive.AddComponent<Item>().item = 30;

            GameObject eggs = Obj("Eggs", null, 30, 0);
            Sprite(eggs, "eggs");
            Box(eggs, 1f, 0.8f, 0.4f, true);
            eggs.AddComponent<AudioSource>();
            // The hatch animator starts disabled.
            Animator(eggs, "eggs_", ("hatch", 2f)).enabled = false;
            eggs_controller eggsScript = eggs.AddComponent<eggs_controller>();
            eggsScript.ufoClip = Art.Clip("ufo", 2f);
            eggsScript.delay = 2f;
        }

        // A group's coins and gem wait, colliders and animators off, until one of them is seen.
        static GameObject Collectible(Transform group, string name, float x, CollectiblesController.ItemType type, int value, GameObject effect)
        {
            // Items float 1 unit above the ground. The Coins group sits at the origin, so a
            // grouped item's local x equals its world x.
            GameObject go = Obj(name, group, x, 1f);
            Sprite(go, name);
            // The collider is on only when the item has no group. For example, the potion's is on
            // and each coin's is off.
            Box(go, 0.5f, 0.5f, 0, true).enabled = group == null;
            // Only grouped items get a spin animator, and it starts disabled.
            if (group != null) Animator(go, name + "_", ("spin", 0.5f)).enabled = false;
            CollectiblesController item = go.AddComponent<CollectiblesController>();
            item.itemType = type;
            item.value = value;
            item.effect = effect;
            return go;
        }
    }
}
