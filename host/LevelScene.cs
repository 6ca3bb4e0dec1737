/*
 * Builds one level's scene in code. Build adds the scene controller and its three damage tables,
 * the ground, the dead zone, the win area and the end wall. It then adds the hero with its camera
 * and weapons, the HUD with the pause and inventory menus, the win, lose and difficulty canvases,
 * and the bombing run, and finally calls the enemy, hazard and collectible builders in
 * LevelThings. The order matters: Hud reads the PlayerUIController and WeaponHandler that Hero
 * adds, and Bombing places the machine gun under the hero's camera. Objects are linked through
 * component fields and through layer masks built from the four layer constants.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static GameHost.Build;

namespace GameHost
{
    // The level layout, shared by levels 1 to 12. Along x (the ground's top is y = 0, positions are
    // the feet): the ground runs from -8 to 160 with the DeadZone below it; the hero starts at 0;
    // coins and a gem 12-16, a potion 18, a chest 21, a crate 24, a captive 27, eggs 30, a mine 34,
    // a trap 40; the ally 55, the ranged enemy 60, the orc 75 (dormant until the hero comes near),
    // the roar enemy 90, patrol points 3 units either side of each enemy; the WonArea at 110 and a
    // wall at 130 that ends the way. The last level's win canvas has no WinContinue: WinNext ends it.
    public static partial class LevelScene
    {
        /// <summary>
        /// These layers are used as bit masks. EnemyLayer gives 1 &lt;&lt; 10 = 1024, and 1
        /// &lt;&lt; EnemyLayer | 1 &lt;&lt; GroundLayer gives 1024 + 256 = 1280.
        /// </summary>
        const int GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 10, AllyLayer = 11;

        public static void Build(bool last = false)
        {
            Obj("SceneSettings").AddComponent<SimpleScenecontroller>().sceneType = SimpleScenecontroller.SceneType.game;
            GameObject sceneObject = Obj("SceneController");
            SceneController scene = sceneObject.AddComponent<SceneController>();
            LevelOfDifficultyContrller difficulty = sceneObject.AddComponent<LevelOfDifficultyContrller>();
            // Damage amounts are positive: enemy, bomb, simple mine, trap mine, machine gun, the hero's shot.
            Table(difficulty.easyLevel, 5, 15, 15, 15, 5, 50);
            // From easy to hard, enemy damage goes 5, 10, 20, while the hero's shot falls 50, 35,
            // 25.
            Table(difficulty.mediumLevel, 10, 25, 25, 25, 10, 35);
            Table(difficulty.hardLLevel, 20, 40, 40, 40, 20, 25);
            scene.timeBeforeLevelFaild = 2f;

            // The ground is centred at x = 76 and is 168 wide, so it spans -8 to 160. It is
            // centred at y = -0.5 and is 1 high, so its top is at y = 0.
            GameObject ground = Obj("Ground", null, 76, -0.5f, "Ground", GroundLayer);
            Sprite(ground, "ground");
            Box(ground, 168, 1);
            // The dead zone is a trigger 300 wide centred at x = 76, spanning -74 to 226, and 2
            // high around y = -10. It catches anything that falls well below the ground.
            Box(Obj("DeadZone", null, 76, -10, "DeadZone"), 300, 2, 0, true);
            // The win area's box is 2 wide, 10 high and raised by 5, so it covers x 109 to 111 and
            // y 0 to 10.
            Box(Obj("WonArea", null, 110, 0, "WonArea"), 2, 10, 5, true);
            GameObject wall = Obj("Wall", null, 130, 0, layer: GroundLayer);
            Sprite(wall, "wall");
            // The wall's box is raised by 10, so it stands from the ground at y = 0 up to y = 20.
            Box(wall, 1, 20, 10);

            // Hero must run before Hud and Bombing, which read components and the camera that it
            // adds.
            MyPlayerController hero = Hero(scene);
            Hud(scene, hero);
            Menus(scene, last);
            Obj("FPS").AddComponent<fps>();
            Bombing(scene, hero);
            Enemies();
            Hazards();
            Collectibles();
        }

        /// <summary>
        /// Fields are looked up by name through reflection, so the damage values must follow the
        /// order of the fields array. Each named field must exist on the level object and hold a
        /// float. Passing fewer than six values overruns the damage array.
        /// </summary>
        static void Table(object level, params float[] damage)
        {
            string[] fields = { "EnemyDamage", "BombDamage", "SimplyMineDamage", "TrapMineDamage", "MashinegunDamage", "PlayerDamage" };
            for (int i = 0; i < fields.Length; i++) level.GetType().GetField(fields[i]).SetValue(level, damage[i]);
        }

        static RuntimeAnimatorController HeroController()
        {
            // The three layer names map to indices 0, 1 and 2. Hero sets anim_layer_weapon to 1
            // and anim_layer_hit to 2 to match.
            var controller = new RuntimeAnimatorController("Base Layer", "Weapon", "Hit");
            foreach (var s in new[] { ("idle", 1f), ("walk", 0.6f), ("run", 0.6f), ("jump", 0.5f), ("falling", 0.5f), ("attack", 0.3f), ("death", 1f), ("win", 1f) })
                controller.AddState(0, s.Item1, Art.Anim("hero_" + s.Item1, s.Item2));
            controller.AddState(1, "idle", Art.Anim("weapon_idle", 1f));
            foreach (var s in new[] { ("shoot", "shoot", 0.1f), ("reload", "reload", 1f), ("change", "ChangeWeapon", 0.3f) })
            {
                controller.AddState(1, s.Item1, Art.Anim("weapon_" + s.Item1, s.Item3));
                // Each weapon state is entered on the name in the tuple's second item, for example
                // "change" on "ChangeWeapon". It returns to idle once its clip has played through,
                // when normalizedTime reaches 1.
                controller.AddTransition(1, null, s.Item1, s.Item2);
                controller.AddTransition(1, s.Item1, "idle", null, a => a.GetCurrentAnimatorStateInfo(1).normalizedTime >= 1f);
            }
            controller.AddState(2, "idle", Art.Anim("hit_idle", 1f));
            controller.AddState(2, "hit", Art.Anim("hero_hit", 0.3f));
            // The hit layer enters "hit" on "hit". No transition back to idle is added on this
            // layer.
            controller.AddTransition(2, null, "hit", "hit");
            return controller;
        }

        static MyPlayerController Hero(SceneController scene)
        {
            GameObject go = Obj("Hero", null, 0, 0, "Player", PlayerLayer);
            Sprite(go, "hero");
            // The box spans y = 0 to 1.8, so the hero's feet sit on the ground's top at y = 0.
            Box(go, 0.8f, 1.8f, 0.9f);
            Body(go, RigidbodyType2D.Dynamic, 2f);
            go.AddComponent<AudioSource>();
            go.AddComponent<Animator>().runtimeAnimatorController = HeroController();
            MyPlayerController hero = go.AddComponent<MyPlayerController>();
            hero.anim_layer_weapon = 1;
            hero.anim_layer_hit = 2;
            hero.knifeGrabDistance = 0.6f;
            hero.enemyHitDistance = 1f;
            hero.attackTimeToCheckHit = 0.5f;
            hero.canAttack = true;
            // 1 << 10 = 1024, so only enemy-layer objects fall within attackLayer.
            hero.attackLayer = 1 << EnemyLayer;
            hero.distToGround = 0.1f;
            hero.landing = new UnityEvent();
            hero._animationTransitions = new MyPlayerController.AnimationTransitions();
            hero._movementSettings = new MyPlayerController.MovementSettings
            {
                speedX = 4f, speedY = 450f, facingRight = true, groundLayer = 1 << GroundLayer, maxSpeed = 6f
            };
            // The ray point sits 0.4 ahead of the hero and 0.9 up, about mid-body.
            hero.rayPoint = Obj("rayPoint", go.transform, 0.4f, 0.9f).transform;
            go.AddComponent<CharacterSoundManager>();
            go.AddComponent<PlayerPosition>();
            go.AddComponent<PlayerUIController>();
            Weapons(go);
            WalkTrailController trail = go.AddComponent<WalkTrailController>();
            trail.trail = Effect("dust");
            trail.trail_jump = Effect("jump_dust");
            trail.player = hero;
            trail.destroy_delay = 0.5f;
            trail.spawn_delay = 0.25f;
            // Each landing spawns the jump dust through this listener.
            hero.landing.AddListener(trail.JumpTrailInstantiate);

            // The camera is a child of the hero, 2 units above its feet, so it moves with the
            // hero.
            GameObject cam = Obj("Camera", go.transform, 0, 2, "MainCamera");
            cam.AddComponent<Camera>();
            Animator shake = Animator(cam, "camera_", ("idle", 1f), ("effect_1", 0.5f));
            // Only the return from effect_1 to idle is added here. It fires once the shake clip
            // has finished.
            shake.runtimeAnimatorController.AddTransition(0, "effect_1", "idle", null, a => a.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f);
            scene.cameraEffect = cam.AddComponent<CameraEffectController>();
            scene.player = go;
            return hero;
        }

        /// <summary>
        /// The order of these arrays matters: Weapons picks the first held weapon of each array as
        /// a starting weapon, so thompson and tt.
        /// </summary>
        static readonly Weapon.WeaponType[] Rifles = { Weapon.WeaponType.thompson, Weapon.WeaponType.ppsh, Weapon.WeaponType.mp40 };
        static readonly Weapon.WeaponType[] Pistols = { Weapon.WeaponType.tt, Weapon.WeaponType.nagan, Weapon.WeaponType.luger, Weapon.WeaponType.colt };

        // The hero's weapons of these types, in the hand.
        static List<Weapon> Held(WeaponHandler handler, Weapon.WeaponType[] types)
        {
            var weapons = new List<Weapon>();
            // Every child of the hand is made by MakeWeapon and so has a Weapon. A child without
            // one would fail at this line. Children are visited in creation order, so index 0 is
            // the first type in the array.
            foreach (Transform t in handler.weapon_hand.transform)
                if (System.Array.IndexOf(types, t.GetComponent<Weapon>().weaponType) >= 0) weapons.Add(t.GetComponent<Weapon>());
            return weapons;
        }

        static void Weapons(GameObject hero)
        {
            WeaponHandler handler = hero.AddComponent<WeaponHandler>();
            handler.changingWeaponDelay = 0.3f;
            handler.knifeAttackDistance = 1f;
            handler.weapon_hand = Obj("Hand", hero.transform, 0.3f, 1.1f);
            // A single bullet prefab is shared by every weapon. Its mask, 1024 | 256, lets it hit
            // enemies and the ground.
            GameObject bullet = Bullet("bullet", projectileController.shooter.player, 1 << EnemyLayer | 1 << GroundLayer);
            foreach (Weapon.WeaponType type in Rifles) MakeWeapon(handler, type, 10, bullet);
            foreach (Weapon.WeaponType type in Pistols) MakeWeapon(handler, type, 6, bullet);
            // The knife is also a child of the hand, but its type is in neither array, so Held
            // never returns it.
            handler.knife = MakeWeapon(handler, Weapon.WeaponType.knife, 1, bullet);
            handler.weaponList.Add(Held(handler, Rifles)[0]);
            handler.weaponList.Add(Held(handler, Pistols)[0]);
            // weaponList holds the first rifle, then the first pistol. The rifle starts as the
            // current weapon.
            handler.currentWeapon = handler.weaponList[0];
        }

        static Weapon MakeWeapon(WeaponHandler handler, Weapon.WeaponType type, int clip, GameObject bullet)
        {
            GameObject go = Obj(type.ToString(), handler.weapon_hand.transform);
            // Weapons start inactive, so Show lists none of their sprites until one is activated.
            go.SetActive(false);
            Sprite(go, type.ToString());
            Weapon weapon = go.AddComponent<Weapon>();
            weapon.weaponType = type;
            // Every weapon starts with a full clip: 10 for rifles, 6 for pistols and 1 for the
            // knife.
            weapon.ClipAmmo = weapon.MaxAmmo = clip;
            weapon.speed = 9f;
            weapon.delay = 0.05f;
            weapon.reload_delay = 1f;
            weapon.delay_between_shots = 0.1f;
            weapon._bullet = bullet;
            // The spawn point and the muzzle flash both sit 0.6 ahead of the weapon's origin.
            weapon.bulletSpawn = Obj("bulletSpawn", go.transform, 0.6f, 0).transform;
            weapon.fire_effect = Obj("muzzle_flash", go.transform, 0.6f, 0).AddComponent<ParticleSystem>();
            weapon.flash_material = Art.Material("flash");
            weapon.flash_sprites = new List<Texture2D> { Art.Texture("flash_1"), Art.Texture("flash_2") };
            return weapon;
        }

        /// <summary>
        /// The body's gravity scale is 0. The damage default of 0 applies to the hero's bullet.
        /// </summary>
        static GameObject Bullet(string name, projectileController.shooter shooter, int layers, float damage = 0)
        {
            GameObject go = Obj(name);
            SpriteRenderer sprite = Sprite(go, name);
            Box(go, 0.2f, 0.1f);
            projectileController bullet = go.AddComponent<projectileController>();
            bullet._rigid = Body(go, RigidbodyType2D.Dynamic, 0f);
            bullet._renderer = sprite;
            bullet.hitEffect = Effect("hit_effect");
            bullet.layerAttack = layers;
            bullet.currentShooter = shooter;
            bullet.damage = damage;
            // The hero's bullets are drawn only after the weapon's second delay.
            sprite.enabled = shooter == projectileController.shooter.enemy;
            return Engine.MakePrefab(go);
        }

        static void Hud(SceneController scene, MyPlayerController hero)
        {
            Canvas hud = Canvas("HUD", true);
            scene.scoreText = Text(hud, "Score");
            scene.healthUI = Image(hud, "Health", "health_bar");
            PlayerUIController ui = hero.GetComponent<PlayerUIController>();
            // These HUD buttons have no UI type, so they get no automatic label and keep the
            // "Buttons" tag.
            Button(hud, "Forward", ui.MoveForward, tag: "Buttons");
            Button(hud, "Back", ui.MoveBack, tag: "Buttons");
            Button(hud, "Stop", ui.NoMove, tag: "Buttons");
            Button(hud, "Jump", ui.Jump, tag: "Buttons");
            Button(hud, "Fire", ui.Attack, tag: "Buttons");
            Button(hud, "ChangeWeapon", hero.ChangeWeapon, tag: "Buttons");

            Canvas pauseCanvas = Canvas("PauseMenu", true);
            PopUpMenuScript pause = pauseCanvas.gameObject.AddComponent<PopUpMenuScript>();
            pause.popUpMenu = pauseCanvas;
            pause.btn_contiue = Button(pauseCanvas, "PauseContinue", pause.setContinue, UIInfo.ButtonType.ContinueInScene);
            // This button has no UI type, so Button adds no label to it. The label is added on the
            // next line instead.
            pause.btn_music = Button(pauseCanvas, "PauseMusic", pause.MusicOn);
            Text(pause.btn_music, "PauseMusicLabel");
            pause.btn_replay = Button(pauseCanvas, "PauseReplay", pause.setReplay, UIInfo.ButtonType.Replay);
            pause.btn_exit = Button(pauseCanvas, "PauseExit", pause.setExit, UIInfo.ButtonType.Exit);
            // The Pause button needs the PopUpMenuScript created above, because it calls that
            // script's setPause.
            Button(hud, "Pause", pause.setPause, tag: "Buttons");

            // The inventory canvas starts disabled, so Click and Show ignore its items until
            // openInventory runs.
            Canvas inventoryCanvas = Canvas("InventoryCanvas", false);
            weaponInventory inventory = inventoryCanvas.gameObject.AddComponent<weaponInventory>();
            inventory.inventoryCanvas = inventoryCanvas;
            inventory.choosenItem = Art.Sprite("item_chosen");
            inventory.unchoosenItem = Art.Sprite("item");
            inventory.weaponListRifle = Held(hero.GetComponent<WeaponHandler>(), Rifles);
            inventory.weaponListPistol = Held(hero.GetComponent<WeaponHandler>(), Pistols);
            // The foreach variable is new on each pass, so each lambda captures its own weapon.
            // Each item therefore selects its own weapon type, passed as an int.
            foreach (Weapon weapon in inventory.weaponListRifle) Item(inventory, weapon.weaponType, () => inventory.SetWeaponRifle((int)weapon.weaponType));
            foreach (Weapon weapon in inventory.weaponListPistol) Item(inventory, weapon.weaponType, () => inventory.SetWeaponPistol((int)weapon.weaponType));
            Button(hud, "Inventory", inventory.openInventory, tag: "Buttons");
        }

        static void Item(weaponInventory inventory, Weapon.WeaponType type, UnityAction choose)
        {
            // Each item button is named after its weapon type, for example "ppsh", so "click ppsh"
            // chooses that weapon. The weapon objects under the hand share these names, but Click
            // skips them because they have no Button.
            inventoryItem item = Button(inventory, type.ToString(), choose).gameObject.AddComponent<inventoryItem>();
            item.weaponType = type;
            inventory.items.Add(item);
        }

        static void Menus(SceneController scene, bool last)
        {
            // on is a gold tone and off is mid-grey. All three win coins start grey.
            Color on = new Color(1f, 0.84f, 0f), off = new Color(0.5f, 0.5f, 0.5f);
            Canvas win = Canvas("WinCanvas", false, "WinCanvas");
            scene.WinCanvas = win;
            WinCanvasController counter = win.gameObject.AddComponent<WinCanvasController>();
            counter.color_on = on;
            counter.color_off = off;
            // coins and coins_bool are filled in step and stay parallel: entry i - 1 holds coin i
            // and its flag, which starts false.
            for (int i = 1; i <= 3; i++)
            {
                Image coin = Image(win, "WinCoin" + i, "coin");
                coin.color = off;
                counter.coins.Add(coin);
                counter.coins_bool.Add(false);
            }
            counter.finalScore = Text(win, "FinalScore");
            counter.effect_1 = Effect("win_effect").GetComponent<ParticleSystem>();
            Text(win, "WinText", UIInfo.TextType.WinText);
            CanvasMenuController winMenu = win.gameObject.AddComponent<CanvasMenuController>();
            Button(win, "WinNext", winMenu.setNextLevel);
            // On the last level, the only way forward from the win canvas is WinNext.
            if (!last) Button(win, "WinContinue", scene.LevelIsWon, UIInfo.ButtonType.ContinueInScene);
            Button(win, "WinReplay", winMenu.setReplay, UIInfo.ButtonType.Replay);
            Button(win, "WinExit", winMenu.setExit, UIInfo.ButtonType.Exit);
            Button(win, "WinDifficulty", winMenu.ChangeLevelOfDifficucl, UIInfo.ButtonType.ChangeLevelDifficult);

            Canvas lose = Canvas("LoseCanvas", false);
            // The lose canvas's three buttons go to a separate CanvasMenuController from the win
            // canvas's buttons.
            scene.LooseCanvas = lose;
            Text(lose, "LooseText", UIInfo.TextType.LooseText);
            CanvasMenuController loseMenu = lose.gameObject.AddComponent<CanvasMenuController>();
            Button(lose, "LoseReplay", loseMenu.setReplay, UIInfo.ButtonType.Replay);
            Button(lose, "LoseExit", loseMenu.setExit, UIInfo.ButtonType.Exit);
            Button(lose, "LoseDifficulty", loseMenu.ChangeLevelOfDifficucl, UIInfo.ButtonType.ChangeLevelDifficult);

            Canvas difficulty = Canvas("DifficultyCanvas", false, "DifficultLevel");
            Text(difficulty, "DifficultyText", tag: "DifficultLevelText");
            CanvasMenuController choose = difficulty.gameObject.AddComponent<CanvasMenuController>();
            // Easy, Medium and Hard pass 0, 1 and 2 to SetDifficultLevel.
            Button(difficulty, "Easy", () => choose.SetDifficultLevel(0), UIInfo.ButtonType.Easy);
            Button(difficulty, "Medium", () => choose.SetDifficultLevel(1), UIInfo.ButtonType.Medium);
            Button(difficulty, "Hard", () => choose.SetDifficultLevel(2), UIInfo.ButtonType.Hard);
        }

        static void Bombing(SceneController scene, MyPlayerController hero)
        {
            BombingController bombing = Obj("Bombing").AddComponent<BombingController>();
            scene.bombingController = bombing;
            // Two x offsets of the same size and opposite sign, +14 and -14.
            bombing.offsetX = new List<float> { 14f, -14f };

            GameObject bomb = Obj("bomb");
            Sprite(bomb, "bomb");
            Box(bomb, 0.3f, 0.3f, 0, true);
            Body(bomb, RigidbodyType2D.Dynamic);
            BombController bombController = bomb.AddComponent<BombController>();
            bombController.hitEffect = Effect("explosion");
            bombController.player = 1 << PlayerLayer;
            bombController.radius = 1.5f;

            GameObject plane = Obj("plane");
            Sprite(plane, "plane");
            Body(plane, RigidbodyType2D.Kinematic, 0f);
            airplaneController flight = plane.AddComponent<airplaneController>();
            flight.movementBack = new Vector3(-6, 0, 0);
            flight.movementForward = new Vector3(6, 0, 0);
            // The bomb is fully configured before it is passed to MakePrefab. The plane keeps the
            // returned object as its bomb.
            flight.bomb = Engine.MakePrefab(bomb);
            flight.dis_to_bomb = 1.5f;
            flight.destroyObjectDistance = 25f;
            flight.startDistance = 20f;
            // Two counts of bombs for the plane to draw from: 2 and 3.
            flight.bombCounts = new List<int> { 2, 3 };
            flight.bombDelay = 0.3f;
            // The plane, including its bomb reference, is set up before it is passed to MakePrefab
            // in turn.
            bombing.plane = Engine.MakePrefab(plane);

            EnemyPropController props = Obj("EnemyProps").AddComponent<EnemyPropController>();
            bombing.enemyProps = props;
            props.shot_count = 6;
            props.shotOffestX = 1.5f;
            props.radius = 0.8f;
            // 1 << 9 = 512, the player's layer.
            props.layer = 1 << PlayerLayer;
            props.delayToOpenFire = 0.5f;
            props.flash_materials = new List<Material> { Art.Material("gun_flash_1"), Art.Material("gun_flash_2") };
            props.mashingun = Effect("machine_gun_hit");
            // The warning canvas starts disabled, so Show lists neither the canvas nor its image
            // at first.
            props.enemyPropsCanvas = Canvas("EnemyPropsCanvas", false);
            Image(props.enemyPropsCanvas, "MachineGunWarning", "machine_gun_warning");
            // The machine gun stands at the screen's left edge, on the camera.
            GameObject gun = Obj("MachineGun", hero.GetComponentInChildren<Camera>().transform, -7f, -1f);
            // The gun starts inactive. It appears on screen only once it is activated.
            gun.SetActive(false);
            Sprite(gun, "machine_gun");
            Animator gunAnimator = Animator(gun, "machine_gun_", ("idle", 1f), ("fire", 0.1f));
            gunAnimator.runtimeAnimatorController.AddTransition(0, null, "fire", "fire");
            // The gun enters "fire" on "fire" and returns to idle when the 0.1-second clip ends.
            gunAnimator.runtimeAnimatorController.AddTransition(0, "fire", "idle", null, a => a.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f);
            GameObject muzzle = Obj("machine_gun_muzzle", gun.transform, 0.8f, 0.3f);
            muzzle.AddComponent<ParticleSystem>();
            Sprite(muzzle, "machine_gun_muzzle");
            // The gun is the props controller's only prop.
            props.props.Add(gun);
        }
    }
}
