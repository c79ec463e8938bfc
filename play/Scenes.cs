// The host's scene builders: they make, for each scene the game loads, the objects its scripts
// look up, with blank placeholders for art. Level scenes share one layout: two factories in
// front of a wall of five pieces across the walkable area, guards behind it, the flag further back.
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.AI;
using BE;
using Complete;
using Lvl;
using UltimatePooling;
using UnityStandardAssets.ImageEffects;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// Both the number of level scenes registered and the number of level badges on the menu
        /// map, so changing it changes both.
        /// </summary>
        public const int Levels = 20;
        /// <summary>
        /// Created once in Register and handed to every MusicManager and volume button built later,
        /// so all scenes drive the same mixer instance.
        /// </summary>
        static AudioMixer mixer;

        public static void Register()
        {
            // The array index is the layer number. For example, Ground is 8 and Bullet is 17.
            // Empty strings leave those layers unnamed. This must run before the loop below,
            // because NameToLayer looks up these names.
            Engine.SetLayerNames(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
                "Ground", "Gringo", "Wall", "Enemy", "NavPathObstacles", "AttackPoint", "Vehicle", "EnemyVehicle",
                "Magnet", "Bullet", "Factory", "TacoVan" });
            // Bullets pass through these seven layers. Bullet itself is in the list, so bullets
            // also ignore each other.
            foreach (var l in new[] { "Wall", "NavPathObstacles", "AttackPoint", "Ground", "Factory", "Bullet", "TacoVan" })
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer(l));
            mixer = new AudioMixer { name = "Mixer" };
            Engine.RegisterScene("MainMenu", MainMenu);
            Engine.RegisterScene("Loading", Loading);
            Engine.RegisterScene("GameFinished", GameFinished);
            // LvlScene_1 to LvlScene_20 all use the same Level builder, so every level gets the
            // same layout.
            for (int n = 1; n <= Levels; n++) Engine.RegisterScene("LvlScene_" + n, Level);
            Engine.RegisterScene("PoolDemo", PoolDemo);
            Engine.RegisterScene("Props", Props);
        }

        static void Music()
        {
            var go = Obj("MusicManager", tag: "MusicManager");
            var audio = go.Sound(60);
            audio.loop = true;
            go.Add<MusicManager>(m =>
            {
                m._mixer = mixer;
                m._audio = audio;
                // AudioClip.Create takes the sample count, channels and frequency. Here that is
                // 60000 samples at 1000 Hz, which gives a 60-second mono clip; the two clips below
                // last 8 seconds.
                m.menuMusic = AudioClip.Create("Menu music", 60000, 1, 1000, false);
                m.levelCompletedMusic = AudioClip.Create("Level completed music", 8000, 1, 1000, false);
                m.levelLostMusic = AudioClip.Create("Level lost music", 8000, 1, 1000, false);
            });
        }

        static GameObject Camera(GameObject parent, float size)
        {
            var cam = Obj("Main Camera", parent, tag: "MainCamera");
            // Turning 90 degrees about X points the camera straight down, giving a top view. The
            // orthographic size is half the visible height in world units.
            cam.transform.localRotation = Quaternion.Euler(90, 0, 0);
            cam.Add<Camera>(c => c.orthographicSize = size);
            return cam;
        }

        static GameObject Canvas()
        {
            var ui = UI("UI", null, "UI");
            ((RectTransform)ui.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            ui.Add<Canvas>();
            ui.Add<GraphicRaycaster>();
            return ui;
        }

        static void VolumeButtons(GameObject parent)
        {
            // Builds MusicButton first, then SfxButton. Each lambda captures its own copy of
            // music, because a C# foreach variable is new on each pass.
            foreach (bool music in new[] { true, false })
            {
                var b = UI(music ? "MusicButton" : "SfxButton", parent);
                var img = b.Picture();
                b.Add<VolumeButtonMngr>(v =>
                {
                    v.music = music; v._buttonImg = img; v._musicMixer = mixer;
                    // The sprite names come from the button name, for example "MusicButton on" and
                    // "MusicButton off".
                    v._enabled = new Sprite(b.name + " on"); v._disabled = new Sprite(b.name + " off");
                });
            }
        }

        static void MainMenu()
        {
            Obj("Preferences").Add<MenuPrefs>();
            Obj("LevelInfos").Add<LevelInfos>();
            Obj("Language").Add<LanguageMngr>();
            Music();
            var cam = Camera(Obj("CameraRig", at: V(0, 20, 0)), 10);
            var bloom = cam.Add<BloomOptimized>();

            var map = Obj("Map");
            // All twenty badges share these two star sprites.
            Sprite silver = new Sprite("Silver star"), gold = new Sprite("Gold star");
            for (int n = 1; n <= Levels; n++)
            {
                // Lays the badges out in a grid of 5 columns and 4 rows. Columns sit at x = -12,
                // -6, 0, 6, 12 and rows at z = 6, 2, -2, -6. For example, n = 7 gives index 6, so
                // column 1 and row 1, which places it at (-6, 0, 2).
                var badge = Obj(n.ToString(), map, V(-12 + (n - 1) % 5 * 6, 0, 6 - (n - 1) / 5 * 4), "LevelIndicator");
                badge.Box(V(2, 1, 2), V(0, 0.5f, 0));
                Obj("Star", badge, ui: true).Picture();
                // The indicator is added first so that the touch handler added next can be given a
                // reference to it.
                var ind = badge.Add<LevelIndicatorMngr>(i => { i.starArgento = silver; i.starOro = gold; });
                badge.Add<LevelIndicatorTouch>(t => { t._mngr = ind; t.activated = true; });
            }

            var ui = Canvas();
            var panel = UI("MainMenuPanel", ui);
            var play = Label("PlayText", panel);
            var select = Label("LevelSelectText", panel);
            UI("FacebookButton", panel).Add<FacebookButton>();
            VolumeButtons(panel);
            Label("GameNameBanner", ui);
            var picker = UI("LevelSelection", ui);
            var selected = UI("Selected", picker);
            var name = Label("LevelName", selected);
            var number = Label("LevelNumber", selected);
            // Star1 to Star3 go under the picker, and array entries 0 to 2 become star1 to star3
            // below.
            var stars = Enumerable.Range(1, 3).Select(i => { var s = UI("Star" + i, picker); s.Picture("Star"); return s; }).ToArray();
            var banner1 = Label("Banner1", picker);
            var banner2 = Label("Banner2", picker);
            // The selection hand starts hidden.
            var hand = UI("Hand", ui).Hidden();
            hand.Picture("Hand");

            var menu = Obj("MenuManager");
            var audio = menu.Sound();
            var scroll = Obj("Scroll", menu).Sound();
            var eagle = Obj("Eagle", menu);
            var eagleAudio = eagle.Sound(2);
            menu.Add<MainMenuMngr>(m =>
            {
                m._bloom = bloom; m._levelSelectionUI = picker; m._handSelection = hand;
                m._levelName = name; m._levelNumber = number;
                m.star1 = stars[0]; m.star2 = stars[1]; m.star3 = stars[2];
                m._audio = audio; m._levelSelectionScroll = scroll; m._eagleAudio = eagleAudio; m._eagle = eagle;
                m._startButtonTxt = play; m._levelSelectTxt = select; m._levelSelectBanner1 = banner1; m._levelSelectBanner2 = banner2;
                m.selectedLevelTransform = selected.transform;
            });
            menu.Add<LevelSelectionSwipe>();
            menu.Add<MainMenuAnimator>();
        }

        static void Loading()
        {
            Music();
            // The loading and finished scenes use a camera with no rig parent, at the origin.
            Camera(null, 10);
            var ui = Canvas();
            var bar = Bar(UI("LoadingBar", ui));
            bar.minValue = -0.45f;
            var tweet = UI("Tweet", ui);
            tweet.Add<Text>();
            tweet.Add<TweetLoadingScreenMngr>(t => t._loading = bar);
        }

        static void GameFinished()
        {
            Music();
            Camera(null, 10);
            var ui = Canvas();
            // The labels are made in this order and assigned by index below: Title becomes txt1,
            // Subtitle becomes txt1_1, Text2 becomes txt2 and Text3 becomes txt3.
            var texts = new[] { "Title", "Subtitle", "Text2", "Text3" }.Select(n => Label(n, ui)).ToArray();
            var menuButton = UI("MainMenuButton", ui);
            // Reuses the completion panel's button logic. Its MainMenu method clears
            // skipLoadingLevel before loading the menu.
            menuButton.Add<NextLevelButtonMngr>();
            var share = UI("FacebookButton", ui);
            share.Add<FacebookButton>();
            Obj("GameFinished").Add<GameFinishedMngr>(g =>
            {
                g.txt1 = texts[0]; g.txt1_1 = texts[1]; g.txt2 = texts[2]; g.txt3 = texts[3];
                g._mainBtnImg = menuButton.Picture(); g._mainBtnImg2 = share.Picture();
            });
        }
    }
}
