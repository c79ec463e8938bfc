// The level layout the host builds for every "LvlScene_N": the field, the wall, the guards, the
// flag, the units' prefabs, the UI and, by level, the tutorial and the street.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using BE;
using Complete;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// The field runs from -20 to 20 on x and z. The walkable area, the ground size and the
        /// street ends are all derived from this.
        /// </summary>
        public const float FieldHalf = 20;
        /// <summary>
        /// The flag stands behind the wall at z = 0, on the side opposite the factories at z = -15.
        /// </summary>
        public static readonly Vector3 FlagAt = V(0, 0, 15);
        public static readonly Vector3[] FactoriesAt = { V(-10, 0, -15), V(10, 0, -15) };

        static int Mask(params string[] layers) => LayerMask.GetMask(layers);

        // Passes the tutorial's messages on where the levels up to 6 broadcast them.
        static void Listen(GameObject go, int level) { if (level <= 6) go.Add<TutorialGringoFactoryListener>(); }

        /// <summary>
        /// Builds the layout in one pass; prefabs are made before the managers so their init
        /// callbacks can receive them.
        /// </summary>
        static void Level()
        {
            // Read once here, the level number picks the tutorial parts (levels up to 6), the
            // level-5 guard spot, and the PlayerPrefs keys for the guard count and the street.
            int level = Lvl.LevelInfos.currentLevel;
            // Corners at (-20, 0, -20) and (20, 0, 20).
            Engine.SetWalkableArea(V(-FieldHalf, 0, -FieldHalf), V(FieldHalf, 0, FieldHalf));
            Music();

            var rig = Obj("MobileRTSCam", at: V(0, 30, 0));
            Camera(rig, 17);
            rig.Add<MobileRTSCam>();
            // Touches are tested against the Default, Factory, Ground and TacoVan layers, with a
            // separate mask that holds only the Ground layer.
            rig.Add<TouchesManager>(t => { t.touchInputMask = Mask("Default", "Factory", "Ground", "TacoVan"); t.groundMask = Mask("Ground"); });

            var ground = Obj("Ground", tag: "LargestGroundPlane", layer: "Ground");
            // A scale of 20 / 5 = 4 makes the 10 by 10 box 40 by 40, matching the walkable area.
            ground.transform.localScale = V(FieldHalf / 5, 1, FieldHalf / 5);
            // The box is 0.1 thick and centred 0.05 down, so its top face lies at y = 0.
            ground.Box(V(10, 0.1f, 10), V(0, -0.05f, 0));
            ground.Add<MeshRenderer>();
            ground.Add<GroundTouch>();

            var flag = Obj("Flag", at: FlagAt, tag: "Flag");
            flag.Box(V(1, 4, 1), V(0, 2, 0));
            flag.Add<MeshRenderer>();
            flag.Add<AmericanFlagManager>();
            Listen(flag, level);

            foreach (var at in FactoriesAt)
            {
                // The factory at x = -10 is named GringoFactory and the one at x = 10
                // GringoFactory2; both carry the GringoFactory tag that Host.Screen lists.
                var f = Obj(at.x < 0 ? "GringoFactory" : "GringoFactory2", at: at, tag: "GringoFactory", layer: "Factory");
                f.Box(V(3, 2, 3), V(0, 1, 0));
                f.Add<MeshRenderer>();
                f.Add<Animator>();
                f.Add<FactoryMngr>();
                f.Add<TouchActions>(t => t.touchInputMask = Mask("Factory"));
                Listen(f, level);
            }

            // A prefab, handed below to WallManager together with a mask of its AttackPoint layer.
            var attackPoint = Engine.MakePrefab(Obj("AttackPoint", layer: "AttackPoint"));
            attackPoint.Add<SphereCollider>(s => { s.radius = 0.3f; s.isTrigger = true; });
            attackPoint.Add<AttackPoint>();
            // Five pieces 8 wide, centred at x = -16, -8, 0, 8 and 16, cover x from -20 to 20 and
            // close the field at z = 0.
            for (int i = 0; i < 5; i++) WallPiece(i);

            var bullet = Bullet();
            var enemies = Obj("Enemies");
            // A missing key reads 0 and Max lifts it to 1; any stored count above 1 gives two
            // guards, so 0 or 1 give one guard and 5 gives two.
            int cops = Mathf.Max(1, PlayerPrefs.GetInt("lvl" + level + "_copsNumber")) > 1 ? 2 : 1;
            // Guards hang under one Enemies parent as Enemy1 and Enemy2.
            for (int i = 0; i < cops; i++) Guard(enemies, i, cops, bullet, level);

            var indicator = TargetIndicator();
            // Both unit prefabs share the same target indicator prefab.
            var gringo = Unit("Gringo", indicator, false);
            var luchador = Unit("Luchador", indicator, true);
            var van = TacoVan();

            var manager = Obj("Manager", tag: "Manager");
            // MainManager gets only the plain unit prefab; the luchador prefab goes to
            // LuchadorMngr further down.
            manager.Add<MainManager>(m => m.gringoPrefab = gringo);
            manager.Add<WallManager>(w => { w.attackPointPrefab = attackPoint; w.attackPointLayer = Mask("AttackPoint"); });
            manager.Add<IndicatorsManager>();
            manager.Add<LevelMngr>();
            Listen(manager, level);

            var ui = Canvas();
            var location = UI("LevelLocationPanel", ui);
            location.Picture();
            var locName = Label("LevelLocation", location);
            var locNumber = Label("LevelNumber", location);
            location.Add<LevelLocationMngr>(l => { l.levelName = locName; l.levelText = locNumber; l.displayDuration = 2; l.fadeDuration = 1; });

            var gi = UI("GringoIndicator", ui);
            Bar(gi);
            UI("Outline", gi);
            var giText = Label("GringoText", gi);
            gi.Add<GringoIndicatorManager>(g => g._text = giText);

            // Tagged LuchadorManager; the taco van indicator below is likewise tagged
            // TacoVanManager.
            var li = UI("LuchadorIndicator", ui, "LuchadorManager");
            UI("Outline", li);
            var liText = Label("LuchadorText", li);
            var bell = li.Sound();
            li.Add<LuchadorMngr>(l => { l._prefab = luchador; l._luchadorBell = bell; l._textIndicator = liText; });
            Listen(li, level);

            var ti = UI("TacoVanIndicator", ui, "TacoVanManager");
            ((RectTransform)ti.transform).sizeDelta = new Vector2(160, 160);
            UI("Outline", ti);
            var tiText = Label("TacoVanText", ti);
            var vanSound = ti.Sound();
            ti.Add<TacoVanMngr>(t =>
            {
                t._prefab = van; t._tacoVanSound = vanSound; t._textIndicator = tiText;
                t.collidingObjsMask = Mask("Wall", "Factory", "TacoVan", "Enemy", "AttackPoint");
            });
            Listen(ti, level);

            var usa = UI("UsaIndicator", ui);
            Bar(usa);
            var usaText = Label("UsaText", usa);
            usa.Add<UsaIndicatorMngr>(u => u._text = usaText);

            InvasionCommand(ui, level);

            var sounds = UI("UISounds", ui, "UISounds");
            // The click and error sounds are child objects of UISounds, each with its own
            // one-second clip.
            sounds.Add<UISoundEffects>(s => { s._click = Obj("Click", sounds).Sound(); s._error = Obj("Error", sounds).Sound(); });

            // Same threshold as Listen, so the tutorial UI and its listeners appear together.
            if (level <= 6) Tutorial(ui);
            Obj("IndicareQuiPerBus", at: V(0, 0, -5));

            // These templates are made as parentless prefabs inside the init callback, so
            // UIBuilderMngr receives them already built.
            Obj("UIBuilder").Add<UIBuilderMngr>(b =>
            {
                b.levelCompletedPanelPrefab = CompletedPanel();
                b.optionsPanelPrefab = Engine.MakePrefab(UI("OptionsPanel", null));
                VolumeButtons(b.optionsPanelPrefab);
                b.messagePrefab = Engine.MakePrefab(UI("Message", null));
                var msgText = Label("MessageText", b.messagePrefab);
                b.messagePrefab.Add<MessageMngr>(m => m._text = msgText);
                b.policeIndicatorPrefab = Engine.MakePrefab(UI("PoliceIndicator", null));
                b.luchadorFacePrefab = Face("LuchadorFace", SpecialUnitDialog.SpecialUnitType.luchador);
                b.tacoVanPrefab = Face("TacoVanFace", SpecialUnitDialog.SpecialUnitType.tacoVan);
                b.backgroundPrefab = Engine.MakePrefab(UI("Background", null));
                b.backgroundPrefab.Picture();
            });

            var weed = Obj("Tumbleweed", at: V(-18, 0, 18));
            weed.Add<Rigidbody>();
            // Pushed with a fifth of the demo tumbleweed's forces: 0.4 and 0.2 against 2 and 1.
            weed.Add<TumbleweedMngr>(t => { t.forceX = 0.4f; t.forceZ = 0.2f; });

            // Only the key's presence is tested; its stored value is not read here.
            if (PlayerPrefs.HasKey("lvl" + level + "_vehicles")) Street();
        }

        static void WallPiece(int i)
        {
            // Names run from WallPiece1 to WallPiece5; x = -16 + 8i puts WallPiece2 (i = 1) at x =
            // -8.
            var piece = Obj("WallPiece" + (i + 1), at: V(-16 + i * 8, 0, 0), tag: "WallPiece", layer: "Wall");
            // The box is 8 by 4 by 1 with its centre at half height, so it stands on the ground.
            piece.Box(V(8, 4, 1), V(0, 2, 0));
            piece.Add<MeshRenderer>();
            // Carving makes the navigation mesh cut a hole around the piece, so agents path around
            // it.
            piece.Add<NavMeshObstacle>(o => o.carving = true);
            var canvas = Obj("Canvas", piece, ui: true);
            var c = canvas.Add<Canvas>();
            canvas.Add<WorldSpaceCanvasRotate>();
            var bar = UI("HealthBar", canvas);
            var fill = UI("Fill", bar).Picture();
            var slider = Bar(bar);
            var detriti = Obj("Detriti", piece);
            var dust = Obj("Dust", piece).Add<ParticleSystem>();
            var audio = piece.Sound();
            piece.Add<WallPieceManager>(w =>
            {
                w._canvas = c; w._healthSlider = slider; w._sliderFillImage = fill;
                w._detritiTransform = detriti.transform; w._destroyedAudio = audio; w._particleSystem = dust;
            });
        }

        static GameObject Bullet()
        {
            // One bullet prefab is shared by every guard.
            var b = Engine.MakePrefab(Obj("Bullet", layer: "Bullet"));
            b.Add<Rigidbody>();
            b.Add<SphereCollider>(s => s.radius = 0.15f);
            b.Add<MeshRenderer>();
            var hit = Obj("Hit", b).Add<ParticleSystem>();
            // The mask holds the Gringo layer, the layer every unit prefab is put on.
            b.Add<BulletScript>(s => { s.m_OtherHitParticles = hit; s.m_GringoMask = Mask("Gringo"); });
            return b;
        }

        static void Guard(GameObject parent, int i, int count, GameObject bullet, int level)
        {
            // Level 5's tutorial waits for a guard killed while the wall is whole: its first guard stands in front.
            var at = level == 5 && i == 0 ? V(0, 0, -4) : V(count == 1 ? 0 : -3 + 6 * i, 0, 4);
            // With two guards, x = -3 + 6i gives -3 and 3; a single guard stands at x = 0; z = 4
            // puts them on the flag side of the wall.
            var g = Obj("Enemy" + (i + 1), parent, at, "Enemy", "Enemy");
            g.Add<CapsuleCollider>(c => { c.radius = 0.5f; c.height = 2; c.center = V(0, 1, 0); });
            g.Add<NavMeshAgent>();
            g.Add<NavMeshObstacle>();
            g.Add<Animator>();
            Obj("Projector", g).Add<Projector>();
            Obj("BlobShadowProjector", g);
            var gun = Obj("Gun", g, V(0, 3, 0));
            var fire = Obj("Fire", gun, V(0, 0, 0.6f));
            var canvas = Obj("HealthCanvas", g, V(0, 3.5f, 0), ui: true);
            canvas.Add<Canvas>();
            var bar = UI("HealthBar", canvas);
            var fill = UI("Fill", bar).Picture();
            var slider = Bar(bar);
            var charge = Obj("Charge", g).Sound();
            var shot = Obj("Shot", g).Sound();
            var scream = Obj("Scream", g).Sound();
            var enemy = g.Add<EnemyManager>(e =>
            {
                e._gun = gun; e._bulletPrefab = bullet; e._fireTransform = fire.transform;
                // shootLayer covers the Gringo and Magnet layers, the layers of the units and of
                // the taco van's ObjectiveForEnemies child.
                e.shootLayer = Mask("Gringo", "Magnet"); e.attackArea = 7; e.shootRate = 2; e.shootDamage = 1; e.maxLife = 30;
                e._shotgunCharge = charge; e._shotgunShoot = shot; e._scream = scream;
            });
            // The health manager points at the EnemyManager that Add returned above.
            g.Add<EnemyHealthMngr>(h => { h._mainManager = enemy; h._healthSlider = slider; h._fillImage = fill; });
            Listen(g, level);
        }

        static GameObject TargetIndicator()
        {
            var ind = Engine.MakePrefab(Obj("TargetIndicator", ui: true));
            var img = ind.Picture();
            // One sprite per name of the enum, in the order Enum.GetNames returns them, each
            // sprite named after its enum member.
            var sprites = System.Enum.GetNames(typeof(MexieTargetIndicator.TargetIndicatorType)).Select(n => new Sprite(n)).ToArray();
            ind.Add<MexieTargetIndicator>(m => { m._image = img; m.sprites = sprites; });
            return ind;
        }

        /// <summary>
        /// Builds one unit prefab; the luchador flag raises life and speed and adds LuchadorUpdate.
        /// </summary>
        static GameObject Unit(string name, GameObject indicator, bool luchador)
        {
            // Tag and layer Gringo match the bullets' mask and the guards' shootLayer.
            var u = Engine.MakePrefab(Obj(name, tag: "Gringo", layer: "Gringo"));
            u.Add<CapsuleCollider>(c => { c.radius = 0.4f; c.height = 1.8f; c.center = V(0, 0.9f, 0); });
            u.Add<NavMeshAgent>();
            u.Add<NavMeshObstacle>(o => o.enabled = false);
            u.Add<Animator>();
            Obj("Root", u).Add<MeshRenderer>();
            var micro = Obj("MicroMale", u);
            var dead = Obj("DeadParticle", u).Add<ParticleSystem>();
            var hitter = Obj("VehicleHitter", u, tag: "GringoVehicleHitter", layer: "Gringo");
            hitter.Box(V(0.6f, 1, 0.6f), V(0, 0.5f, 0));
            hitter.Add<VehicleHit>();
            var canvas = Obj("HealthCanvas", u, V(0, 2.5f, 0), ui: true);
            canvas.Add<Canvas>();
            canvas.Add<WorldSpaceCanvasRotate>();
            var bar = UI("HealthBar", canvas);
            var fill = UI("Fill", bar).Picture();
            var slider = Bar(bar);
            // Index order matters below: 0 Move, 1 Attack, 2 Die, 3 Dead, 4 Hit, 5 Punch.
            var sounds = new[] { "Move", "Attack", "Die", "Dead", "Hit", "Punch" }.Select(n => Obj(n, u).Sound()).ToArray();
            var update = u.Add<GringoUpdate>(g =>
            {
                // The chained assignment starts life at maxLife: 8 for a luchador, 4 for a plain
                // unit.
                g.maxLife = g.life = luchador ? 8 : 4; g.attackDamage = 10; g.maxSpeed = luchador ? 5 : 4;
                g.destinationReachedDistance = 0.5f; g.safetyDestinationReachedDistance = 1.2f;
                g.mexieTargetIndicatorPrefab = indicator; g._microMale = micro; g._deadParticle = dead; g._deadAudio = sounds[3];
            });
            // GringoAnimatorMngr gets the Hit and Punch clips, gringoAudioMngr gets Move, Attack
            // and Die, and the Dead clip goes to GringoUpdate.
            u.Add<GringoAnimatorMngr>(a => { a._attackAudio = sounds[4]; a._enemyAttackAudio = sounds[5]; });
            u.Add<gringoAudioMngr>(a => { a._moveAudio = sounds[0]; a._attackAudio = sounds[1]; a._dieAudio = sounds[2]; });
            u.Add<UnitHealthMngr>(h => { h._mainManager = update; h._healthSlider = slider; h._fillImage = fill; });
            // Only the luchador gets LuchadorUpdate, which Host.Screen uses to print it as
            // Luchador.
            if (luchador) u.Add<LuchadorUpdate>(l => l._mainUpdate = update);
            return u;
        }

        static GameObject TacoVan()
        {
            var v = Engine.MakePrefab(Obj("TacoVan", layer: "TacoVan"));
            v.Box(V(3, 2, 2), V(0, 1, 0));
            var cylinder = Obj("EffectCylinder", v);
            cylinder.Add<EffectCylinder>();
            // This child is tagged and layered Magnet, a layer in the guards' shootLayer.
            var target = Obj("ObjectiveForEnemies", v, tag: "Magnet", layer: "Magnet");
            target.Add<CapsuleCollider>(c => c.center = V(0, 1, 0));
            Obj("Pole", v);
            var ad = Obj("Ad", v, V(0, 2, 0));
            var mesh = ad.Add<MeshRenderer>();
            var on = Obj("On", v).Sound();
            var off = Obj("Off", v).Sound();
            v.Add<MagnetMngr>(m =>
            {
                m.rayOfAction = 6; m.maxLife = 6; m.mesh = mesh; m.effectCylinder = cylinder; m._adTransform = ad.transform;
                m._activatedSound = on; m._deactivatedSound = off;
            });
            return v;
        }

        static void InvasionCommand(GameObject ui, int level)
        {
            // Tagged InvasionCommand; its own Animator and the one on its Back child are both
            // handed to the InvasionCommand component.
            var cmd = UI("InvasionCommand", ui, "InvasionCommand");
            var text = Label("InvasionText", cmd);
            var score = Label("GringosScore", cmd);
            var objective = Label("GringosObjective", cmd);
            var main = cmd.Add<Animator>();
            var back = UI("Back", cmd).Add<Animator>();
            cmd.Sound();
            cmd.Add<InvasionCommand>(c => { c._text = text; c._gringosScoreText = score; c._gringosObjectiveText = objective; c._mainAnimator = main; c._backAnimator = back; });
            var trumpets = UI("Trumpets", cmd);
            UI("Trumpet1", trumpets).Picture();
            UI("Trumpet2", trumpets).Picture();
            // The trumpets get a two-second clip; the other sounds use the one-second default.
            trumpets.Sound(2);
            trumpets.Add<Animator>();
            trumpets.Add<InvasionTrumpetsMngr>(t => { t.sprite1 = new Sprite("Trumpet"); t.sprite2 = new Sprite("Trumpet blowing"); });
            Listen(cmd, level);
        }

        static void Tutorial(GameObject ui)
        {
            var tut = UI("TutorialManager", ui, "TutorialManager");
            var dialog = UI("Dialog", tut);
            var text = Label("DialogText", dialog);
            // The hand and the two end-of-level panels start inactive.
            var hand = UI("Hand", tut).Hidden();
            hand.Picture("Hand");
            hand.Add<TutorialHandMngr>();
            var first = UI("FirstLevelCompleted", tut).Hidden();
            var lvt = UI("LevelViewTip", tut).Hidden();
            UI("OkButton", first).Picture("OK");
            UI("OkButton", lvt).Picture("OK");
            // Three OK buttons exist; only this one, directly under TutorialManager, becomes
            // _okButton.
            var ok = UI("OkButton", tut);
            ok.Picture("OK");
            tut.Add<TutorialMngr>(t =>
            {
                t._text = text; t._dialog = dialog; t._hand = hand; t._okButton = ok;
                t._face = UI("Face", tut); t._background = UI("TutorialBackground", tut);
                t._firstLevelCompleted = first; t._levelViewTip = lvt;
                t._FCL_TextTitle = Label("Title", first); t._FLC_Text1 = Label("Text1", first); t._FLC_Text2 = Label("Text2", first);
                t._LVT_TextTitle = Label("Title", lvt); t._LVT_Text1 = Label("Text1", lvt); t._LVT_Text2 = Label("Text2", lvt); t._LVT_Text3 = Label("Text3", lvt);
            });
        }

        static GameObject Face(string name, SpecialUnitDialog.SpecialUnitType type)
        {
            // The face picture's sprite takes the prefab's own name, and its dialog child is given
            // the unit type.
            var face = Engine.MakePrefab(UI(name, null));
            face.Picture(name);
            var dialog = UI("SpecialUnitDialog", face);
            var text = dialog.Add<Text>();
            dialog.Add<SpecialUnitDialog>(d => { d.type = type; d._text = text; });
            return face;
        }

        static GameObject CompletedPanel()
        {
            var p = Engine.MakePrefab(UI("LevelCompletedPanel", null));
            p.Picture();
            var animator = p.Add<Animator>();
            var panel = UI("Panel", p);
            var dialog = UI("WatchVideoDialog", p).Hidden();
            // A local helper: each of the three panel buttons gets a NextLevelButtonMngr.
            GameObject Button(string n, GameObject parent) { var b = UI(n, parent); b.Add<NextLevelButtonMngr>(); return b; }
            var retry = Button("RetryButton", panel);
            var next = Button("NextButton", panel);
            var menu = Button("MainMenuButton", panel);
            UI("WatchAdButton", panel).Picture("Watch ad");
            var watchAd = Label("WatchAd", dialog);
            var bonus = UI("Bonus", dialog);
            var yes = UI("YesButton", dialog);
            var no = UI("NoButton", dialog);
            var notWatched = Label("AdNotWatched", dialog);
            // Starts inactive, like the OK button and the dialog that holds them.
            notWatched.gameObject.SetActive(false);
            var ok = UI("OkButton", dialog).Hidden();
            ok.Picture("OK");
            p.Add<AdvertisementManager>();
            p.Add<LevelCompletedPanelMngr>(m =>
            {
                m._topText = Label("TopText", panel); m._topLevelText = Label("TopLevelText", panel); m._descriptionText = Label("Description", panel);
                m._retry = Label("RetryText", retry); m._nextLevel = Label("NextText", next); m._mainMenu = Label("MainMenuText", menu);
                m._watchAdText = watchAd; m._yesButtonText = Label("YesText", yes); m._noButtonText = Label("NoText", no); m._adNotWatchedText = notWatched;
                m.starOro = new Sprite("Gold star"); m.starArgento = new Sprite("Silver star");
                // The star is made inactive before Picture adds its Image.
                m.panel = panel; m.watchVideoDialog = dialog; m.backStars = UI("BackStars", panel); m.star = UI("Star", panel).Hidden();
                m.star.Picture();
                m.retryButton = retry; m.nextButton = next; m.watchAd = watchAd.gameObject; m.yesButton = yes; m.noButton = no;
                // bonus.Picture() adds the Image to the bonus object and returns it for
                // adBonusImg.
                m.bonus = bonus; m.okButton = ok; m.adNotWatched = notWatched.gameObject; m.adBonusImg = bonus.Picture();
                m.adBonusMexie = new Sprite("Bonus unit"); m.adBonusLuchador = new Sprite("Bonus luchador"); m.adBonusTacoVan = new Sprite("Bonus taco van");
            });
            return p;
        }

        static void Street()
        {
            var street = Obj("Street");
            // The street ends sit half a unit inside the field edges, at x = -19.5 and 19.5, and
            // at z = -7, between the factories and the wall.
            var start = Obj("StreetStart", street, V(-FieldHalf + 0.5f, 0, -7));
            var end = Obj("StreetEnd", street, V(FieldHalf - 0.5f, 0, -7));
            // Turns the start to face the end, along +x.
            start.transform.LookAt(end.transform);
            var cars = new[] { "Car", "Truck" }.Select(n =>
            {
                var car = Engine.MakePrefab(Obj(n, tag: "Vehicle", layer: "Vehicle"));
                car.Add<Rigidbody>(r => r.isKinematic = true);
                car.Box(n == "Car" ? V(1.8f, 1.4f, 3.5f) : V(2.2f, 2.5f, 5), V(0, n == "Car" ? 0.6f : 1.15f, 0));
                car.Add<NavMeshAgent>();
                // Each vehicle gets a three-second clip whose AudioSource is disabled.
                car.Sound(3).enabled = false;
                Obj("Body", car).Add<MeshRenderer>();
                car.Add<VehicleMngr>(v => v._layer = Mask("Vehicle"));
                car.Add<VehicleAudio>();
                return car;
            }).ToArray();
            street.Add<StreetMngr>(s => { s.vehiclePrefabs = cars; s._start = start.transform; s._end = end.transform; });

            // The four corners of a 4 by 6 rectangle, x from 14 to 18 and z from 6 to 12, become
            // empty markers evp1 to evp4.
            var patrol = new[] { V(14, 0, 6), V(18, 0, 6), V(18, 0, 12), V(14, 0, 12) };
            for (int i = 0; i < patrol.Length; i++) Obj("evp" + (i + 1), at: patrol[i]);
            // The enemy vehicle starts on the first patrol point and shares the Vehicle tag, but
            // sits on its own EnemyVehicle layer.
            var enemyVehicle = Obj("EnemyVehicle", at: patrol[0], tag: "Vehicle", layer: "EnemyVehicle");
            enemyVehicle.Add<Rigidbody>(r => r.isKinematic = true);
            enemyVehicle.Box(V(2, 1.5f, 3.5f), V(0, 0.75f, 0));
            enemyVehicle.Add<NavMeshAgent>();
            enemyVehicle.Add<EnemyVehicleMngr>(e => e.speed = 3);
        }
    }
}
