/*
 * Registers with Engine one builder per scene name. Engine.LoadScene runs a builder while it marks
 * the world as building, so no script added here is awoken until the builder returns and Engine
 * wakes the whole scene in creation order. That order lets each builder add a component and then
 * fill in its fields, sounds and linked canvases before the script's Awake or OnEnable can read
 * them. Buttons reach the scripts' methods through lambdas. The scene names those lambdas pass
 * (story, levels, loading, MainMenu) must match names registered in Register, since Engine finds a
 * builder only by its exact name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameHost.Build;

namespace GameHost
{
    // The builders of the menu scenes, each making the objects and buttons that its scene holds.
    public static class MenuScenes
    {
        /// <summary>
        /// Must run before any scene is loaded, because Engine looks builders up by name only at
        /// load time; registering a name a second time replaces its builder.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("MainMenu", MainMenu);
            Engine.RegisterScene("help", Help);
            // story, mission and endscene share Page. story shows StoryText and leads to levels,
            // mission shows two texts and leads to loading, and endscene offers an Exit button
            // back to MainMenu.
            Engine.RegisterScene("story", () => Page(UIInfo.ButtonType.StartGame, "levels", UIInfo.TextType.StoryText));
            Engine.RegisterScene("mission", () => Page(UIInfo.ButtonType.StartGame, "loading", UIInfo.TextType.WinText, UIInfo.TextType.RequestToAssess));
            Engine.RegisterScene("endscene", () => Page(UIInfo.ButtonType.Exit, "MainMenu", UIInfo.TextType.EndText));
            Engine.RegisterScene("levels", Levels);
            Engine.RegisterScene("loading", Loading);
            // The twelve level scenes are registered under their numbers as text, "1" to "12".
            for (int level = 1; level <= 12; level++)
            {
                // last is declared inside the loop, so each lambda keeps its own value and only
                // the builder for "12" gets true. Testing level inside the lambda would fail: the
                // for variable is one variable for the whole loop, so every builder would see 13
                // after the loop ends and get false.
                bool last = level == 12;
                Engine.RegisterScene(level.ToString(), () => LevelScene.Build(last));
            }
            Engine.RegisterScene("test", Test);
        }

        // The level's layout with the scripts' small handlers: MyButton, test and UIController.
        static void Test()
        {
            LevelScene.Build();
            Canvas canvas = Canvas("Test", true);
            Text label = Text(canvas, "Label");
            // The label both carries MyButton and is handed to it as its text field, so the Press
            // and Release buttons below work on this one label.
            MyButton myButton = label.gameObject.AddComponent<MyButton>();
            myButton.text = label;
            Button(canvas, "Press", myButton.Pressed);
            Button(canvas, "Release", myButton.isNotPressed);
            GameObject mover = Obj("Mover", null, -5, 3);
            Sprite(mover, "mover");
            Body(mover, RigidbodyType2D.Dynamic, 0f);
            // The Move button calls into a test component added to the mover itself, the same
            // object that carries the sprite and the dynamic body.
            Button(canvas, "Move", mover.AddComponent<test>().GOMove);
            Image health = Image(canvas, "TestHealth", "health_bar");
            // UIController sits on the health image and is handed that image as healthUI; the
            // UpdateHealth button calls its UpdateUI.
            UIController ui = health.gameObject.AddComponent<UIController>();
            ui.healthUI = health;
            Button(canvas, "UpdateHealth", ui.UpdateUI);
        }

        /// <summary>
        /// Each menu-like scene gets one object named SceneSettings with a SimpleScenecontroller.
        /// Setting sceneType right after AddComponent is early enough, because the builder runs
        /// during building and Awake comes only after it returns.
        /// </summary>
        static void SceneSettings(SimpleScenecontroller.SceneType type)
        {
            Obj("SceneSettings").AddComponent<SimpleScenecontroller>().sceneType = type;
        }

        // The persistent managers live in the main menu, as in the game.
        static void Managers()
        {
            GameManager game = Obj("GameManager").AddComponent<GameManager>();
            game.AdIsWorking = true;
            game.mainThemeClip = Art.Clip("main_theme", 120f);
            game.target = 60;

            GameObject soundObject = Obj("SoundManager");
            SoundManager sound = soundObject.AddComponent<SoundManager>();
            // One object carries three AudioSource components, told apart only by the field each
            // is stored in: efxSource, musicSource and effectSource. Only the music source loops,
            // and it starts with the same clip object that GameManager holds as its main theme.
            sound.efxSource = soundObject.AddComponent<AudioSource>();
            sound.musicSource = soundObject.AddComponent<AudioSource>();
            sound.musicSource.loop = true;
            sound.musicSource.clip = game.mainThemeClip;
            sound.effectSource = soundObject.AddComponent<AudioSource>();
            sound.menuSound = Art.Clip("menu_click", 0.2f);

            // ResourcesController gets the sounds, delays and death animations the level scripts
            // draw on. AllyHealh 100 is what each AllyController copies into its health in Start:
            // with 30 damage per hit, an ally survives three hits at 10 and is destroyed on the
            // fourth at -20.
            ResourcesController r = Obj("ResourcesController").AddComponent<ResourcesController>();
            r.AllyHealh = 100;
            r.playerJump = Art.Clip("player_jump"); r.playerAttack_1 = Art.Clip("knife_swing"); r.playerHit = Art.Clip("player_hit");
            r.playerDied = Art.Clip("mission_failed", 3f); r.playerWon = Art.Clip("player_won", 2f); r.playerDeath = Art.Clip("player_death", 1f);
            r.fireRifle = Art.Clip("rifle_shot", 0.2f); r.mashingun = Art.Clip("machine_gun_shot", 0.1f); r.explode = Art.Clip("explosion", 1f);
            r.mashinGunReload = Art.Clip("machine_gun_reload", 1f); r.pickCoin = Art.Clip("pick_coin", 0.3f); r.pickGem = Art.Clip("pick_gem", 0.3f);
            r.pickChest = Art.Clip("pick_chest", 0.5f); r.enemyFire = Art.Clip("enemy_shot", 0.2f); r.EnemyPlane = Art.Clip("plane", 3f);
            r.allyGoGo = Art.Clip("ally_go"); r.winEffect = Art.Clip("win_effect", 0.5f); r.count = Art.Clip("count", 0.05f);
            r.trapSound = Art.Clip("trap", 1f); r.pistolReload = Art.Clip("pistol_reload", 0.8f); r.rifleReload = Art.Clip("rifle_reload", 1f);
            r.music_1 = Art.Clip("level_music", 120f);
            r.EnemieDeathSounds = new List<AudioClip> { Art.Clip("enemy_death_1", 1f), Art.Clip("enemy_death_2", 1f) };
            r.EnemyPhrases = new List<AudioClip> { Art.Clip("enemy_phrase_1", 1f), Art.Clip("enemy_phrase_2", 1f) };
            r.enemyHitSounds = new List<AudioClip> { Art.Clip("enemy_hit_1", 0.3f), Art.Clip("enemy_hit_2", 0.3f) };
            r.DelayEnemieFire = new List<float> { 1.5f, 2f };
            // Long enough that a person can walk the level before the first plane or burst.
            r.DelayBombing = new List<float> { 40f, 50f };
            r.enemyDeaths = new List<AnimationClip> { Art.Anim("enemy_death_fall", 1f), Art.Anim("enemy_death_spin", 1.2f) };
        }

        static void MainMenu()
        {
            // Managers are created before the menu's own scripts, so when the scene wakes in
            // creation order, GameManager, SoundManager and ResourcesController get Awake before
            // MainMenuController.
            Managers();
            Obj("Advert").AddComponent<advertController>();
            Obj("StartAppBackPlugin").AddComponent<StartAppBackPlugin>();
            SceneSettings(SimpleScenecontroller.SceneType.menu);

            Canvas menu = Canvas("Menu", true);
            // Both menu scripts share the menu canvas. MainMenuController gets the logo image and
            // the two language sprites, and MenuSceneController serves only the Levels button.
            MainMenuController controller = menu.gameObject.AddComponent<MainMenuController>();
            MenuSceneController scenes = menu.gameObject.AddComponent<MenuSceneController>();
            controller.mainLogo = Image(menu, "Logo");
            controller.rusLogo = Art.Sprite("logo_rus");
            controller.engLogo = Art.Sprite("logo_eng");
            // NewGame leads to story and Continue to levels, using the same strings that Register
            // uses.
            Button(menu, "NewGame", () => controller.PressNewGame("story"), UIInfo.ButtonType.NewGame);
            Button(menu, "Continue", () => controller.PressContinue("levels"), UIInfo.ButtonType.ContinueInMainMenu);
            Button(menu, "Levels", () => scenes.LoadScene("levels"), UIInfo.ButtonType.Levels);
            Button(menu, "Help", controller.PressHelp, UIInfo.ButtonType.Help);
            Button(menu, "Exit", controller.PressExit, UIInfo.ButtonType.Exit);
            Button(menu, "Language", controller.SwitchLanguage, UIInfo.ButtonType.SwitchLanguages);

            // The new-game question and the difficulty panel are built as canvases and stored in
            // the controller's fields, so the controller can show or hide them later.
            controller.newGameQuestion = Canvas("NewGameQuestion", false);
            Text(controller.newGameQuestion, "Question", UIInfo.TextType.QuestionAboutnewGame);
            Answer(controller.newGameQuestion, "YesNewGame", () => controller.PressYesNewGame("story"), UIInfo.TextType.Yes);
            Answer(controller.newGameQuestion, "NoNewGame", controller.PressNoNewGame, UIInfo.TextType.No);

            controller.levelOfDifficultyCanvas = Canvas("LevelOfDifficulty", false);
            controller.textOfCurrentLevelDifficult = Text(controller.levelOfDifficultyCanvas, "CurrentLevel");
            // The difficulty buttons pass 0, 1 and 2 for Easy, Medium and Hard. The text above
            // them is stored as textOfCurrentLevelDifficult so the controller can show the current
            // choice.
            Button(controller.levelOfDifficultyCanvas, "Easy", () => controller.SetLevelOfDifficulty(0), UIInfo.ButtonType.Easy);
            Button(controller.levelOfDifficultyCanvas, "Medium", () => controller.SetLevelOfDifficulty(1), UIInfo.ButtonType.Medium);
            Button(controller.levelOfDifficultyCanvas, "Hard", () => controller.SetLevelOfDifficulty(2), UIInfo.ButtonType.Hard);

            controller.quitMenu = Canvas("QuitMenu", true);
            Text(controller.quitMenu, "AreYouSure", UIInfo.TextType.AreYouSure);
            Answer(controller.quitMenu, "YesQuit", controller.PressYes, UIInfo.TextType.Yes);
            Answer(controller.quitMenu, "NoQuit", controller.PressNo, UIInfo.TextType.No);
        }

        static void Help()
        {
            SceneSettings(SimpleScenecontroller.SceneType.menu);
            Canvas canvas = Canvas("Help", true);
            MenuSceneController scenes = canvas.gameObject.AddComponent<MenuSceneController>();
            // Seven help texts are added, each object named after its enum value (for example
            // HelpJump), so no two share a name on the canvas.
            foreach (UIInfo.TextType type in new[] { UIInfo.TextType.HelpForward, UIInfo.TextType.HelpBack, UIInfo.TextType.HelpJump,
                UIInfo.TextType.HelpAttack1, UIInfo.TextType.HelpAttack2, UIInfo.TextType.HelpWeapon, UIInfo.TextType.HelpMenu })
                Text(canvas, type.ToString(), type);
            Button(canvas, "Back", () => scenes.LoadScene("MainMenu"));
        }

        // A screen of texts with one button that goes on to the next scene.
        static void Page(UIInfo.ButtonType buttonType, string next, params UIInfo.TextType[] texts)
        {
            SceneSettings(SimpleScenecontroller.SceneType.menu);
            Canvas canvas = Canvas("Page", true);
            MenuSceneController scenes = canvas.gameObject.AddComponent<MenuSceneController>();
            // Texts are added in the order given, so mission shows WinText before RequestToAssess.
            foreach (UIInfo.TextType type in texts) Text(canvas, type.ToString(), type);
            // Only an Exit-type button is named Exit; any other is named StartGame. The lambda
            // captures next, so the endscene button loads MainMenu and the story button loads
            // levels.
            Button(canvas, buttonType == UIInfo.ButtonType.Exit ? "Exit" : "StartGame", () => scenes.LoadScene(next), buttonType);
        }

        static void Loading()
        {
            Canvas canvas = Canvas("Loading", true);
            Text(canvas, "LoadingText", UIInfo.TextType.Loading);
            // Loading builds its own SceneSettings object instead of calling SceneSettings, so
            // that loadingScreen can be added to the same object as its SimpleScenecontroller.
            GameObject settings = Obj("SceneSettings");
            settings.AddComponent<SimpleScenecontroller>().sceneType = SimpleScenecontroller.SceneType.loading;
            settings.AddComponent<loadingScreen>();
        }

        static void Levels()
        {
            SceneSettings(SimpleScenecontroller.SceneType.menu);
            Canvas canvas = Canvas("Levels", true);
            levelController levels = canvas.gameObject.AddComponent<levelController>();
            MenuSceneController scenes = canvas.gameObject.AddComponent<MenuSceneController>();
            // Both colours are handed to levelController, but the builder itself paints every coin
            // only with disableColor.
            levels.enableColor = new Color(1f, 0.84f, 0f);
            levels.disableColor = new Color(0.5f, 0.5f, 0.5f);
            for (int n = 1; n <= 12; n++)
            {
                // The copy is needed because n is a single variable for the whole loop. Without
                // it, every button's lambda would see 13 once the loop ends and call
                // StartLevel(13).
                int level = n;
                Button button = Button(canvas, "Level" + n, () => levels.StartLevel(level), UIInfo.ButtonType.Level);
                // Each level button starts disabled. Its levelButton records the level number and
                // its coin images, and is added to levelController's levelButtons in order from 1
                // to 12.
                button.enabled = false;
                levelButton info = button.gameObject.AddComponent<levelButton>();
                info.level = n;
                Image(button, "Padlock", "padlock", "Padlock");
                // Three coins per level, so the 12 buttons hold 36 coin images in all.
                for (int coin = 1; coin <= 3; coin++)
                {
                    Image image = Image(button, "Coin" + coin, "coin");
                    image.color = levels.disableColor;
                    info.images.Add(image);
                }
                levels.levelButtons.Add(info);
            }
            Button(canvas, "Back", () => scenes.LoadScene("MainMenu"));
        }
    }
}
