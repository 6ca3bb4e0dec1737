/*
 * Provides the fixture for in-level tests, then checks level 1's start, pause, win, loss,
 * movement, shooting, weapons, inventory, damage and frame-rate label. LevelTest's constructor
 * runs after GameTest's, so each test begins in level 1, reached from the main menu by a player's
 * clicks. The helpers read the hero through SceneController on every access. They count or move
 * objects in Engine.Objects, stepping one frame after each move so that the next check sees its
 * effect.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Starts level 1 from the level select, as a person would.
public abstract class LevelTest : GameTest
{
    /// <summary>
    /// Level1 passes through the loading scene, which switches to the level a little after a
    /// second, so the 1.5 s wait has every test start inside the level.
    /// </summary>
    protected LevelTest()
    {
        Click("Levels");
        Wait(0.1f);
        Click("Level1");
        Wait(1.5f);
    }

    /// <summary>
    /// Looked up on each access, so after a replay or a scene change it returns the new scene's
    /// hero.
    /// </summary>
    protected static MyPlayerController Hero { get { return SceneController.Instance._playerController; } }
    protected static WeaponHandler Weapons { get { return Hero.WeaponHandler; } }
    protected static Animator HeroAnimator { get { return Hero.GetComponent<Animator>(); } }
    /// <summary>
    /// Counts live objects with exactly this name; spawned copies carry the (Clone) suffix.
    /// </summary>
    protected static int Count(string name) { return Engine.Objects.Count(o => o.name == name); }

    /// <summary>
    /// Teleports the object, then runs one frame so that collisions and triggers at the new spot
    /// are handled before any assertion.
    /// </summary>
    protected static void Place(GameObject go, float x, float y = 0)
    {
        go.transform.position = new Vector3(x, y, 0);
        Engine.Step();
    }
}

public class LevelTests : LevelTest
{
    [Fact]
    public void J8_Level_start_sets_health_score_damage_table_visibility_and_music()
    {
        // The scene is named by its number; medium difficulty gives enemies 10 damage and the
        // player 35.
        Assert.Equal("1", Engine.SceneName);
        Assert.Equal(100, Hero.Health);
        Assert.Equal("0", Find<Text>("Score").text);
        Assert.Equal(10, ResourcesController._Instance.EnemyDamage);
        Assert.Equal(35, ResourcesController._Instance.PlayerDamage);
        Assert.Equal("level_music", SoundManager.Instance.musicSource.clip.name);
        Assert.True(SoundManager.Instance.musicSource.isPlaying);

        // Both are set by hand and then the level is replayed: the reload clears invisibility and
        // picks up hard difficulty, which doubles enemy damage to 20.
        GameManager.Instance.InvisibleForEnemy = true;
        GameManager.Instance.currentLevelOfDDifficult = GameManager.LevelsOfDifficulty.hard;
        Click("Pause");
        Click("PauseReplay");
        Wait(0.1f);
        Assert.False(GameManager.Instance.InvisibleForEnemy);
        Assert.Equal(20, ResourcesController._Instance.EnemyDamage);
    }

    [Fact]
    public void J9_Pause_menu_stops_time_toggles_music_replays_and_exits()
    {
        Click("Forward");
        Click("Pause");
        // A time scale of 0 freezes the walk started by Forward, so x is unchanged half a second
        // later.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find<Canvas>("PauseMenu").enabled);
        Assert.Equal("Музыка: ON", Label("PauseMusic"));
        float x = Hero.transform.position.x;
        Wait(0.5f);
        Assert.Equal(x, Hero.transform.position.x);

        Click("PauseMusic");
        Assert.Equal("Музыка: OFF", Label("PauseMusic"));
        Assert.False(SoundManager.Instance.musicSource.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
        Click("PauseContinue");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find<Canvas>("PauseMenu").enabled);
        Wait(0.5f);
        Assert.True(Hero.transform.position.x > x);

        Click("Pause");
        Click("PauseExit");
        Wait(0.1f);
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J10_Reaching_WonArea_wins_saves_stars_and_counts_up()
    {
        SceneController scene = SceneController.Instance;
        // Seven of ten items gives a final text of 70 / 100 %, which earns two of three stars:
        // saved as level_persent_1 = 2 and shown as the first two coins lit.
        scene.totalItemsInScene = 10;
        scene.Score = 7;
        // From x 108 a short walk forward reaches the WonArea within 0.3 s.
        Place(Hero.gameObject, 108);
        Click("Forward");
        Wait(0.3f);
        Assert.Equal(SceneController.levelState.levelWon, scene.currentLevelState);
        Assert.True(GameManager.Instance.InvisibleForEnemy && GameManager.Instance.Undying);
        Assert.True(Find<Canvas>("WinCanvas").enabled);
        Assert.Contains("ad: banner shown", Output.ToString());
        // Click returns false because no Fire button can be found once the level is won.
        Assert.False(GameHost.Commands.Click("Fire"));
        Assert.Equal(2, PlayerPrefs.GetInt("level_persent_1"));
        Assert.Equal(1, PlayerPrefs.GetInt("max_level"));

        // The final score counts up over several seconds, so it is read only after 5.5 s.
        Wait(5.5f);
        Assert.Equal("70 / 100 %", Find<Text>("FinalScore").text);
        WinCanvasController counter = Find<WinCanvasController>("WinCanvas");
        Assert.Equal(new[] { true, true, false }, counter.coins.Select(c => c.color == counter.color_on));
    }

    [Fact]
    public void J11_Falling_into_DeadZone_fails_the_level()
    {
        // Walking back from the start falls into the DeadZone. Death comes within 3.5 s, and the
        // lose canvas shows about two seconds later, stopping time.
        Click("Back");
        Wait(3.5f);
        Assert.True(Hero.dead);
        Assert.Equal("player_death", Hero.GetComponent<AudioSource>().clip.name);
        Assert.False(SoundManager.Instance.musicSource.isPlaying);
        Assert.False(Find<Canvas>("LoseCanvas").enabled);
        Wait(2f);
        Assert.True(Find<Canvas>("LoseCanvas").enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("ad: banner shown", Output.ToString());
    }

    [Fact]
    public void J12_Win_menu_changes_difficulty_and_goes_to_the_next_level_or_the_end()
    {
        // The win canvas is enabled by hand so that its buttons can be clicked without playing the
        // level through.
        Find<Canvas>("WinCanvas").enabled = true;
        Click("WinDifficulty");
        Assert.True(Find<Canvas>("DifficultyCanvas").enabled);
        Assert.Equal("Текущий уровень: Нормально", Find<Text>("DifficultyText").text);
        Click("Hard");
        Assert.False(Find<Canvas>("DifficultyCanvas").enabled);
        Assert.Equal(GameManager.LevelsOfDifficulty.hard, GameManager.Instance.currentLevelOfDDifficult);
        Assert.Equal("Текущий уровень: Трудно", Find<Text>("DifficultyText").text);

        Click("WinNext");
        Wait(1.2f);
        Assert.Equal("2", Engine.SceneName);
        // The last level's win canvas offers no WinContinue; WinNext leads to the end.
        GameManager.Instance.level = 12;
        Find<Canvas>("WinCanvas").enabled = true;
        Click("WinReplay");
        Wait(1.2f);
        Assert.Equal("12", Engine.SceneName);
        Find<Canvas>("WinCanvas").enabled = true;
        Assert.Null(Find("WinContinue"));
        Click("WinNext");
        Wait(0.1f);
        Assert.Equal("endscene", Engine.SceneName);
    }

    [Fact]
    public void J12_Win_and_lose_menus_continue_exit_and_replay()
    {
        Find<Canvas>("WinCanvas").enabled = true;
        Click("WinContinue");
        Wait(0.1f);
        Assert.Equal("mission", Engine.SceneName);
        Assert.Equal(1, PlayerPrefs.GetInt("level1"));
        // Continuing sets the in-memory level to 2 while max_level stays 1, yet both saved keys
        // already read 2.
        Assert.Equal((2, 1), (GameManager.Instance.level, GameManager.Instance.max_level));
        Assert.Equal((2, 2), (PlayerPrefs.GetInt("currentLevel"), PlayerPrefs.GetInt("max_level")));

        Click("StartGame");
        Wait(1.2f);
        Find<Canvas>("LoseCanvas").enabled = true;
        Click("LoseReplay");
        // LoseReplay passes through the loading scene, seen after one frame.
        Wait(0.02f);
        Assert.Equal("loading", Engine.SceneName);
        Wait(1.2f);
        Find<Canvas>("LoseCanvas").enabled = true;
        Click("LoseExit");
        Wait(0.1f);
        Assert.Equal("levels", Engine.SceneName);
    }

    [Fact]
    public void J13_Walk_forward_and_back_turns_and_raises_dust_then_stops()
    {
        Click("Forward");
        Wait(1f);
        // After 1 s forward, x lies between 3.5 and 4.5; half a second back brings it to 1.5 to
        // 2.5. Both fit a walk of about four units a second.
        Assert.InRange(Hero.transform.position.x, 3.5f, 4.5f);
        Assert.Equal(MyPlayerController.CharacterStates.walk, Hero.currentState);
        Assert.True(Count("dust(Clone)") > 0);
        Click("Back");
        Wait(0.5f);
        // A negative x scale means the hero faces left.
        Assert.True(Hero.transform.localScale.x < 0);
        Assert.InRange(Hero.transform.position.x, 1.5f, 2.5f);
        Click("Stop");
        Wait(0.1f);
        float x = Hero.transform.position.x;
        Wait(0.5f);
        Assert.Equal(x, Hero.transform.position.x);
        Assert.Equal(MyPlayerController.CharacterStates.idle, Hero.currentState);
    }

    [Fact]
    public void J14_Jump_only_from_the_ground_lands_with_dust_and_walks_on()
    {
        Click("Jump");
        Wait(0.2f);
        float y = Hero.transform.position.y;
        Assert.True(y > 1f);
        // A second Jump in mid-air does nothing. The hero falls, staying under 2.2, and lands at y
        // 0 within 0.01. He then walks on because Forward is still held.
        Click("Jump");
        Click("Forward");
        Wait(0.3f);
        Assert.Equal(MyPlayerController.CharacterStates.falling, Hero.currentState);
        Assert.True(Hero.transform.position.y < 2.2f);
        Wait(0.6f);
        Assert.InRange(Hero.transform.position.y, -0.01f, 0.01f);
        Assert.Equal(MyPlayerController.CharacterStates.walk, Hero.currentState);
        Assert.True(Count("jump_dust(Clone)") > 0);
    }

    [Fact]
    public void J15_Fire_shoots_one_round_a_shot_and_reloads_an_empty_clip()
    {
        Weapon gun = Weapons.currentWeapon;
        Click("Fire");
        Wait(0.3f);
        GameObject bullet = Find("bullet(Clone)");
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.True(bullet.GetComponent<SpriteRenderer>().enabled);
        Assert.True(gun.fire_effect.isPlaying);
        // The clip holds 10: one shot leaves 9 and nine more empty it. Firing on an empty clip
        // starts a reload on animator layer 1 instead of a shot, and within 0.8 s the clip is back
        // to 10.
        Assert.Equal(9, gun.ClipAmmo);

        for (int i = 0; i < 9; i++) { Click("Fire"); Wait(0.3f); }
        Assert.Equal(0, gun.ClipAmmo);
        Wait(1f);
        Click("Fire");
        Wait(0.3f);
        Assert.True(Weapons.isReloading);
        Assert.Equal("reload", HeroAnimator.GetCurrentStateName(1));
        Assert.Equal("pistol_reload", Hero.GetComponent<AudioSource>().clip.name);
        Assert.Equal(0, Count("bullet(Clone)"));
        Wait(0.8f);
        Assert.Equal(10, gun.ClipAmmo);
        Assert.False(Weapons.isReloading);
    }

    [Fact]
    public void J17_Change_weapon_cycles_slots_sets_the_animator_and_is_kept()
    {
        // The default slots hold thompson and tt. The first change selects tt, stored in
        // choosenWeapon as 1, and a second click straight after leaves tt in place.
        Click("ChangeWeapon");
        Assert.Equal(Weapon.WeaponType.tt, Weapons.currentWeapon.weaponType);
        Assert.Equal((int)Weapon.WeaponType.tt, HeroAnimator.GetInteger("weaponType"));
        Assert.Equal(1, GameManager.Instance.choosenWeapon);
        Click("ChangeWeapon");
        Assert.Equal(Weapon.WeaponType.tt, Weapons.currentWeapon.weaponType);

        Click("Pause");
        Click("PauseReplay");
        // After the replay the hero starts with tt again, and the next change goes to thompson.
        Wait(0.5f);
        Assert.Equal(Weapon.WeaponType.tt, Weapons.currentWeapon.weaponType);
        Click("ChangeWeapon");
        Assert.Equal(Weapon.WeaponType.thompson, Weapons.currentWeapon.weaponType);
    }

    [Fact]
    public void J19_Inventory_highlights_and_puts_the_chosen_weapons_into_their_slots()
    {
        Click("Inventory");
        Assert.True(Find<Canvas>("InventoryCanvas").enabled);
        // Reads the sprite of the inventory item of that name; item_chosen marks a weapon that
        // sits in a slot.
        string Sprite(string item) => Engine.Objects.First(o => o.name == item && o.GetComponent<inventoryItem>() != null).GetComponent<Image>().sprite.name;
        Assert.Equal(("item_chosen", "item_chosen", "item"), (Sprite("thompson"), Sprite("tt"), Sprite("ppsh")));

        // ppsh replaces the current weapon and nagan fills the second slot, which turns thompson's
        // mark off and sets GameManager's numbers to first 2, second 5.
        Click("ppsh");
        Assert.Equal(Weapon.WeaponType.ppsh, Weapons.currentWeapon.weaponType);
        Assert.True(Weapons.currentWeapon.gameObject.activeSelf);
        Click("nagan");
        Assert.Equal(Weapon.WeaponType.nagan, Weapons.weaponList[1].weaponType);
        Assert.Equal(Weapon.WeaponType.ppsh, Weapons.currentWeapon.weaponType);
        Assert.Equal(("item", "item_chosen", "item_chosen"), (Sprite("thompson"), Sprite("ppsh"), Sprite("nagan")));
        Assert.Equal((2, 5), (GameManager.Instance.firstWeapon, GameManager.Instance.secondWeapon));
        Click("Inventory");
        Assert.False(Find<Canvas>("InventoryCanvas").enabled);

        Click("Pause");
        Click("PauseReplay");
        Wait(0.1f);
        // The replayed level builds its weapon list in slot order from those choices.
        Assert.Equal(new[] { Weapon.WeaponType.ppsh, Weapon.WeaponType.nagan }, Weapons.weaponList.Select(w => w.weaponType));
        Assert.Equal(Weapon.WeaponType.ppsh, Weapons.currentWeapon.weaponType);
    }

    [Fact]
    public void J20_Damage_hits_and_updates_the_bar_healing_caps_and_zero_kills()
    {
        // 100 less 30 is 70, so the bar fill is 70 / 100 = 0.7; the hit state plays on animator
        // layer 2 and ends within half a second.
        Hero.TakeDamage(30);
        Wait(0.02f);
        Assert.Equal(70, Hero.Health);
        Assert.Equal(MyPlayerController.CharacterStates.hit, Hero.currentState);
        Assert.Equal("hit", HeroAnimator.GetCurrentStateName(2));
        Assert.Equal(0.7f, Find<Image>("Health").fillAmount, 3);
        Wait(0.5f);
        Assert.Equal(MyPlayerController.CharacterStates.idle, Hero.currentState);

        // Healing 50 from 70 would reach 120 but is capped at 100. With Undying set, damage is
        // ignored; 100 damage from full health kills the hero and fails the level.
        Hero.AddHealth(50);
        Assert.Equal(100, Hero.Health);
        GameManager.Instance.Undying = true;
        Hero.TakeDamage(30);
        Assert.Equal(100, Hero.Health);
        GameManager.Instance.Undying = false;
        Hero.TakeDamage(100);
        Assert.True(Hero.dead);
        Assert.Equal(MyPlayerController.CharacterStates.death, Hero.currentState);
        Assert.Equal(SceneController.levelState.levelFailed, SceneController.Instance.currentLevelState);
    }

    [Fact]
    public void J37_Fps_label_shows_frame_time_and_rate()
    {
        // On the first frame only the label's shape is checked. After a second it reads a 20 ms
        // frame, and 1000 / 20 = 50 fps.
        Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", GUI.Labels.Single());
        Wait(1f);
        Assert.Equal("20.0 ms (50 fps)", GUI.Labels.Single());
    }
}
