// The scene "dodge-play", built in code as Unity's scene and prefab files would hold it. Missing art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// Builds the whole scene in code when the engine loads it: Register hands Build to the engine,
    /// Build creates every object through Obj so each lands in made and wires the explicit
    /// references, and FillReferences then fills every reference still empty.
    /// </summary>
    public static class Scene
    {
        public const string Name = "dodge-play";
        /// <summary>
        /// Three coordinates reused as spawner lanes and temple wall columns; city walls use the
        /// same 195 spacing.
        /// </summary>
        static readonly float[] Grid = { -195, 0, 195 };
        /// <summary>
        /// Every object created during the current Build, prefabs included; only Build sets it, so
        /// the helpers below work only while Build runs.
        /// </summary>
        static List<GameObject> made;

        /// <summary>
        /// Only registers; Build runs later, when Engine.LoadScene asks for this name.
        /// </summary>
        public static void Register() => Engine.RegisterScene(Name, Build);

        static GameObject Obj(string name, Transform parent = null, bool active = true, params Type[] types)
        {
            var go = new GameObject(name, types);
            // Recording it here is how FillReferences finds the object later.
            made.Add(go);
            // worldPositionStays false, so a position set afterwards is relative to the parent.
            if (parent != null) go.transform.SetParent(parent, false);
            // Activity is set last; children later created under an inactive object are inactive
            // in the hierarchy even when active themselves.
            go.SetActive(active);
            return go;
        }
        /// <summary>
        /// T is put first among the types and is the component handed back.
        /// </summary>
        static T Comp<T>(string name, Transform parent = null, bool active = true, params Type[] more) where T : Component =>
            Obj(name, parent, active, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();
        /// <summary>
        /// A prefab is recorded in made like any other object; FillReferences separates them with
        /// Engine.IsPrefab.
        /// </summary>
        static GameObject Prefab(string name, params Type[] types) => Engine.MakePrefab(Obj(name, null, true, types));
        static Vector3 At(float x, float y) => new Vector3(x, y, 0);
        /// <summary>
        /// Sets the local position and returns the same component for chaining.
        /// </summary>
        static T Placed<T>(T c, float x, float y) where T : Component { c.transform.localPosition = At(x, y); return c; }
        /// <summary>
        /// A sprite with only a name, which is what Commands.Show prints between angle brackets.
        /// </summary>
        static Sprite Art(string name) => new Sprite { name = name };
        static BoxCollider2D Collider(GameObject go, float w, float h) { var c = go.AddComponent<BoxCollider2D>(); c.size = new Vector2(w, h); return c; }
        /// <summary>
        /// Reuses the object's Animator if it has one, so several calls add to the same clip list.
        /// </summary>
        static Animator Clips(GameObject go, params AnimationClip[] clips) { var a = go.GetComponent<Animator>() ?? go.AddComponent<Animator>(); a.clips.AddRange(clips); return a; }
        /// <summary>
        /// Map ids start at 1, array slots at 0: the map with id 1 is Maps[0].
        /// </summary>
        static Transform World(MapController maps, MapController.MAP_NAME map) => maps.Maps[MapController.GetMapId(map) - 1];
        /// <summary>
        /// Every label carries TextFieldSettings beside its Text.
        /// </summary>
        static Text Label(string name, Transform parent, string text, bool active = true) { var t = Comp<Text>(name, parent, active, typeof(TextFieldSettings)); t.text = text; return t; }
        /// <summary>
        /// With text, the button gets a child named Text that also carries TranslateText; with
        /// null, the caller adds its own label.
        /// </summary>
        static Button ButtonObj(string name, Transform parent, string text = null, bool active = true)
        {
            var b = Comp<Button>(name, parent, active, typeof(Image));
            if (text != null) Label("Text", b.transform, text).gameObject.AddComponent<TranslateText>();
            return b;
        }
        // Five stars in a row, each with a child (its shine or particles)
        static Transform[] Stars(Transform parent, string name, bool active, string child, bool childActive) =>
            Enumerable.Range(1, 5).Select(i => { var star = Obj(name + i, parent, active, typeof(Image)); Obj(child, star.transform, childActive); return star.transform; }).ToArray();

        static void Build()
        {
            // A fresh list on each build, so FillReferences scans only objects of this build.
            made = new List<GameObject>();

            // Services, made by ServiceStarter from its prefabs
            var starter = Comp<ServiceStarter>("ServiceStarter");
            starter.EventManagerPrefab = Prefab("EventManager", typeof(EventManager));
            starter.PrefabAdsController = Prefab("AdsController", typeof(AdsController));
            starter.MultiplayerServices = Prefab("MultiplayerServices");
            Obj("FacebookController", starter.MultiplayerServices.transform, true, typeof(FacebookController), typeof(AWSManager));
            starter.PrefabCoreServices = Prefab("CoreServices", typeof(CoreServices), typeof(NativeShare));
            // Share points at the NativeShare on the same prefab object.
            starter.PrefabCoreServices.GetComponent<CoreServices>().Share = starter.PrefabCoreServices.GetComponent<NativeShare>();

            var manager = Comp<PixelDodgeManager>("PixelDodgeManager");
            // The manager holds the same CoreServices prefab as the starter.
            manager.PrefabCoreServices = starter.PrefabCoreServices;
            var sound = Comp<SoundController>("SoundController");
            // Two blank clips named move1 and move2.
            sound.moveClips = new[] { new AudioClip { name = "move1" }, new AudioClip { name = "move2" } };
            var locale = Comp<MyboxLocaleController>("MyboxLocaleController");
            Comp<PlayServices>("PlayServices");
            Comp<PurchaseManager>("PurchaseManager");
            Comp<PowerupsController>("PowerupsController");
            var characters = Comp<CharacterControl>("CharacterControl");
            Comp<PushNotificationsControl>("PushNotificationsControl");
            Comp<GameplayStats>("GameplayStats");
            Comp<SwipeManager>("SwipeManager");
            var missions = Comp<MissionManager>("MissionManager");
            var types = (MissionV2.MISSION_TYPE[])Enum.GetValues(typeof(MissionV2.MISSION_TYPE));
            // 24 missions cycle through the mission types in enum order: mission i gets types[i %
            // count].
            for (int i = 0; i < 24; i++)
            {
                var m = Comp<MissionV2>("Mission" + i, missions.transform);
                m.MissionId = i;
                m.MissionType = types[i % types.Length];
                // Gold rises by 5 each full round of types; with, say, 8 types, missions 0 to 7
                // get 5, 8 to 15 get 10 and 16 to 23 get 15.
                m.MissionGold = 5 + 5 * (i / types.Length);
            }
            var maps = Comp<MapController>("MapController");
            // Worlds come before pickups, since BuildPickups reaches maps through World and needs
            // Maps filled.
            BuildWorlds(maps);
            BuildPickups(Comp<PickupsManager>("PickupsManager"), maps);
            Comp<EventSystem>("EventSystem");
            var cameras = Obj("CamerasContainer");
            var camera = Comp<Camera>("Main Camera", cameras.transform, true, typeof(ScreenshotTaker));
            // Unity finds Camera.main by this tag.
            camera.tag = "MainCamera";
            camera.gameObject.AddComponent<CameraFilterPack_Pixel_Pixelisation>().enabled = false;
            characters.Characters = BuildCharacters();
            // BuildGame must run before BuildUI, which sets manager.game_logic.continueTimer.
            BuildGame(manager, cameras);
            BuildUI(manager, locale);
            var shareService = Comp<ShareService>("ShareService", null, true, typeof(Animator));
            // Share stars start hidden, each with its Shine child already active.
            shareService.ScoreStars = Stars(shareService.transform, "ScoreStar", false, "Shine", true);
            // ShareImage, ShareGameplay and ShareServiceStore each get their own root object with
            // an Animator, named after the type.
            foreach (var c in new[] { typeof(ShareImage), typeof(ShareGameplay), typeof(ShareServiceStore) }) Obj(c.Name, null, true, c, typeof(Animator));

            // Last, so every reference set explicitly above is kept; FillReferences only fills
            // fields still empty.
            FillReferences();
        }

        static GameObject[] BuildCharacters()
        {
            var all = (PowerupsController.POWERUPS[])Enum.GetValues(typeof(PowerupsController.POWERUPS));
            // MVP and DRAGON_GREED are kept out of the rotation and placed by hand in the fifth
            // slot below.
            var common = all.Where(p => p != PowerupsController.POWERUPS.MVP && p != PowerupsController.POWERUPS.DRAGON_GREED).ToArray();
            var prefabs = new List<GameObject>();
            int k = 0;
            foreach (CharacterControl.CHARACTERS type in Enum.GetValues(typeof(CharacterControl.CHARACTERS)))
            {
                // These three characters get no prefab.
                if (type == CharacterControl.CHARACTERS.GHOST_NOT_USED || type == CharacterControl.CHARACTERS.UNDEFINED || type == CharacterControl.CHARACTERS.BEAR) continue;
                GameObject go = Prefab(type.ToString(), typeof(Animator), typeof(DodgerPlayer));
                Collider(go, 80, 80);
                var player = go.GetComponent<DodgerPlayer>();
                player.Type = type;
                // Enum name with only the first letter capital: DRAGON becomes Dragon,
                // AMERICANFOOTBALL becomes Americanfootball.
                player.Name = type.ToString().Substring(0, 1) + type.ToString().Substring(1).ToLower();
                player.StaticAvatar = Art("avatar_" + type);
                player.DefaultAnimator = go.GetComponent<Animator>();
                player.AnimContainer = Obj("AnimContainer", go.transform, true, typeof(SpriteRenderer), typeof(Animator)).transform;
                player.CharacterAnimator = player.AnimContainer.GetComponent<Animator>();
                player.char_shadow = Obj("char_shadow", go.transform, true, typeof(SpriteRenderer));
                // Five consecutive entries of common, wrapping at the end, starting at 5k: with 12
                // common powerups, character k = 2 gets indices 10, 11, 0, 1, 2.
                player.AvailablePowerups = Enumerable.Range(0, 5).Select(i => common[(k * 5 + i) % common.Length]).ToArray();
                // AMERICANFOOTBALL, BASKET and FOOTBALL get MVP, and DRAGON gets DRAGON_GREED, in
                // the fifth slot in place of the rotation's pick.
                if (type == CharacterControl.CHARACTERS.AMERICANFOOTBALL || type == CharacterControl.CHARACTERS.BASKET || type == CharacterControl.CHARACTERS.FOOTBALL)
                    player.AvailablePowerups[4] = PowerupsController.POWERUPS.MVP;
                if (type == CharacterControl.CHARACTERS.DRAGON) player.AvailablePowerups[4] = PowerupsController.POWERUPS.DRAGON_GREED;
                prefabs.Add(go);
                // k counts only characters that got a prefab, so skipped ones leave no gap in the
                // rotation.
                k++;
            }
            return prefabs.ToArray();
        }

        static void BuildGame(PixelDodgeManager manager, GameObject cameras)
        {
            // EndlessDodge starts inactive and is reached through manager.game_logic.
            var game = Comp<EndlessDodge>("EndlessDodge", null, false);
            manager.game_logic = game;
            game.CamerasContainer = cameras;
            game.shakeAmount = 10;
            game.warpEffectBlendForward = true;
            // A parking spot at (2000, 2000) under the game, shared by all three pools as their
            // offScreenPosition.
            var offScreen = Placed(Obj("OffScreen", game.transform).transform, 2000, 2000);

            GameObject fireball = Prefab("Fireball", typeof(SpriteRenderer), typeof(Animator), typeof(Fireball));
            Collider(fireball, 60, 60);
            Obj("WearOff", fireball.transform, true, typeof(SpriteRenderer));
            var f = fireball.GetComponent<Fireball>();
            f.sr = fireball.GetComponent<SpriteRenderer>();
            f.Anim = fireball.GetComponent<Animator>();
            // AdditionalAnim is an inactive child Animator, separate from the fireball's own
            // Animator.
            f.AdditionalAnim = Comp<Animator>("AdditionalAnim", fireball.transform, false);
            game.pool_missiles = Pool("MissilesPool", game.transform, fireball, offScreen);
            game.pool_got_object = Pool("GotObjectsPool", game.transform, Prefab("GotObject", typeof(SpriteRenderer), typeof(GotObject)), offScreen);
            game.pool_aduken_explosions = Pool("ExplosionsPool", game.transform, Prefab("Explosion", typeof(Animator)), offScreen);

            var spawners = new List<Spawner>();
            // One spawner per side and lane, named like Spawner_LEFT_195.
            foreach (Spawner.POSSIBLE_SIDES side in Enum.GetValues(typeof(Spawner.POSSIBLE_SIDES)))
                foreach (float line in Grid)
                {
                    var s = Comp<Spawner>("Spawner_" + side + "_" + line, game.transform, true, typeof(Animator));
                    s.Side = side;
                    // LEFT and RIGHT sit at x -600 or 600 with the lane as y; TOP at y 800 with
                    // the lane as x; any other side at y -800. LEFT on lane 195 sits at (-600,
                    // 195), TOP on lane -195 at (-195, 800).
                    s.transform.localPosition = side == Spawner.POSSIBLE_SIDES.LEFT ? At(-600, line) : side == Spawner.POSSIBLE_SIDES.RIGHT ? At(600, line)
                        : side == Spawner.POSSIBLE_SIDES.TOP ? At(line, 800) : At(line, -800);
                    spawners.Add(s);
                }
            game.availableSpawners = spawners.ToArray();
            game.Pocket = Placed(Obj("Pocket", game.transform).transform, 300, 800);
            // The shield starts inactive with a 25 by 25 collider.
            var shield = Obj("Shield", game.transform, false, typeof(Shield), typeof(Animator));
            Collider(shield, 25, 25);
            game.Shield = shield.transform;
            game.CharacterJumpPuff = Obj("CharacterJumpPuff", game.transform, true, typeof(Animator)).transform;
            game.DeathByLavaAnim = Obj("DeathByLavaAnim", game.transform, false, typeof(Animator)).transform;
        }

        static DodgerPool Pool(string name, Transform parent, GameObject prefab, Transform offScreen)
        {
            var pool = Comp<DodgerPool>(name, parent);
            pool.prefab = prefab;
            pool.offScreenPosition = offScreen;
            return pool;
        }

        static void BuildWorlds(MapController maps)
        {
            // Ten maps with ids 1 to 10; the loop fills slot id - 1 of both arrays.
            maps.Maps = new Transform[10];
            maps.Platforms = new Transform[10];
            for (int id = 1; id <= 10; id++)
            {
                // Named by MapController.GetMapName; only the map with id 1 starts active.
                var root = Obj(MapController.GetMapName(id).ToString(), maps.transform, id == 1, typeof(SpriteRenderer));
                maps.Maps[id - 1] = root.transform;
                maps.Platforms[id - 1] = Obj("Platform", root.transform, true, typeof(SpriteRenderer)).transform;
            }
            // The first map's platform is current at start.
            maps.CurrentPlatform = maps.Platforms[0];

            // Spikes live under the desert map, so they share its activity.
            maps.DesertSpikes = Comp<Spikes>("Spikes", World(maps, MapController.MAP_NAME.DESERT), true, typeof(Animator));

            var walls = new List<CityWall>();
            // Three walls for each CityWall.SIDE, all inactive under the city map.
            foreach (CityWall.SIDE side in Enum.GetValues(typeof(CityWall.SIDE)))
                for (int i = 1; i <= 3; i++)
                {
                    var wall = Comp<CityWall>("CityWall_" + side + i, World(maps, MapController.MAP_NAME.CITY), false);
                    wall.Side = side;
                    wall.Position = i;
                    bool vertical = side == CityWall.SIDE.LEFT || side == CityWall.SIDE.RIGHT;
                    // StaySquare is a cell on a 3 by 3 grid, column then row, 1-based: LEFT is
                    // column 1, RIGHT column 3, TOP row 1, any other side row 3, with i along the
                    // wall.
                    wall.StaySquare = side == CityWall.SIDE.LEFT ? new Vector2(1, i) : side == CityWall.SIDE.RIGHT ? new Vector2(3, i) : side == CityWall.SIDE.TOP ? new Vector2(i, 1) : new Vector2(i, 3);
                    // The centre cell (2, 2) maps to (0, 0) at 195 per cell, rows growing
                    // downward: cell (1, 1) is (-195, 195).
                    float x = (wall.StaySquare.x - 2) * 195, y = (wall.StaySquare.y - 2) * -195;
                    // The wall stands 130 outside its cell: LEFT with i = 1 lands at (-325, 195),
                    // TOP with i = 3 at (195, 325).
                    wall.transform.localPosition = side == CityWall.SIDE.LEFT ? At(x - 130, y) : side == CityWall.SIDE.RIGHT ? At(x + 130, y) : side == CityWall.SIDE.TOP ? At(x, y + 130) : At(x, y - 130);
                    // Thin along the wall: 20 by 120 for left and right walls, 120 by 20 for the
                    // others.
                    Collider(wall.gameObject, vertical ? 20 : 120, vertical ? 120 : 20);
                    Obj("Electric", wall.transform, true, typeof(Animator));
                    walls.Add(wall);
                }
            maps.CityWalls = walls.ToArray();

            Transform space = World(maps, MapController.MAP_NAME.SPACE);
            var eye = Comp<DeadEye>("DeadEye", space, true, typeof(Animator));
            Placed(eye, -196, 120);
            Obj("Body", eye.transform, true, typeof(SpriteRenderer));
            // The child named eye starts inactive, 120 below the body, with a 60 by 760 collider;
            // the clip dead_eye_laser keys it true at time 0 and dead_eye keys it false.
            var laser = Obj("eye", eye.transform, false);
            laser.transform.localPosition = At(0, -120);
            Collider(laser, 60, 760);
            Clips(eye.gameObject, new AnimationClip("dead_eye_laser").Key(0, "eye", true), new AnimationClip("dead_eye").Key(0, "eye", false));
            Comp<Meteor>("Meteor", space, true, typeof(SpriteRenderer)).speed = 300;
            Comp<SpaceStar>("SpaceStar", space, true, typeof(SpriteRenderer));

            Transform stadium = World(maps, MapController.MAP_NAME.STADIUM);
            Comp<StadiumTvImage>("StadiumTvImage", stadium);
            Comp<StadiumTV>("StadiumTV", stadium, true, typeof(Camera));
            maps.StadiumFireworks = Comp<Animator>("Fireworks", stadium, false);

            var temple = Comp<TempleWalls>("TempleWalls", World(maps, MapController.MAP_NAME.TEMPLE));
            maps.TempleWallControl = temple;
            // One TempleWall per TEMPLE_WALL_POS value, in enum order, kept as temple.Walls.
            temple.Walls = ((TempleWall.TEMPLE_WALL_POS[])Enum.GetValues(typeof(TempleWall.TEMPLE_WALL_POS))).Select(pos =>
            {
                var wall = Comp<TempleWall>("TempleWall_" + pos, temple.transform);
                wall.WallPosition = pos;
                // Column from the value modulo 3 through Grid, so value 4 gives Grid[1] = 0;
                // values up to TOP_RIGHT go on the row at y 97, later ones at -97.
                Placed(wall, Grid[(int)pos % 3], pos <= TempleWall.TEMPLE_WALL_POS.TOP_RIGHT ? 97 : -97);
                // The blocking part is an inactive child Block tagged TempleWall with a 150 by 20
                // collider.
                var block = Obj("Block", wall.transform, false);
                block.tag = "TempleWall";
                Collider(block, 150, 20);
                // show keys Block on at 0.3 s and fires EnableBlockPass there; hide and reset key
                // it off at once and fire DisableBlockPass.
                Clips(wall.gameObject, new AnimationClip("show").Key(0.3f, "Block", true).Event(0.3f, "EnableBlockPass"),
                    new AnimationClip("hide").Key(0, "Block", false).Event(0, "DisableBlockPass"),
                    new AnimationClip("reset").Key(0, "Block", false).Event(0, "DisableBlockPass"));
                return wall;
            }).ToArray();

            Transform jungle = World(maps, MapController.MAP_NAME.JUNGLE);
            // Rain starts inactive and is kept both here and in maps.JungleRain.
            var rain = maps.JungleRain = Comp<Rain>("Rain", jungle, false);
            // Three inactive drops parked high at y 1100, x at -200, 0 and 200.
            rain.Drops = Enumerable.Range(0, 3).Select(i => Placed(Comp<Drop>("Drop" + i, rain.transform, false, typeof(SpriteRenderer)), -200 + 200 * i, 1100)).ToArray();
            rain.Splashes = Enumerable.Range(0, 3).Select(i => Comp<RainSplash>("Splash" + i, rain.transform, false, typeof(SpriteRenderer), typeof(Animator))).ToArray();
            rain.Clouds = Comp<SpriteRenderer>("Clouds", rain.transform);

            var pulpo = Comp<Pulpo>("Pulpo", World(maps, MapController.MAP_NAME.ABYSS));
            // Left tentacle's hit area at (-97, 195), right at (97, 0), inside their tentacle
            // objects.
            pulpo.TentaculoLeft = Tentacle(pulpo.transform, "TentaculoLeft", -97, 195);
            pulpo.TentaculoRight = Tentacle(pulpo.transform, "TentaculoRight", 97, 0);
        }

        static Animator Tentacle(Transform parent, string name, float x, float y)
        {
            var tentacle = Obj(name, parent, true, typeof(Animator));
            // The hit area is an inactive child tagged PulpoTentaculo; the clip hit keys it on at
            // 0 and off at 0.3 s.
            var hit = Obj("Hit", tentacle.transform, false);
            hit.tag = "PulpoTentaculo";
            hit.transform.localPosition = At(x, y);
            Collider(hit, 300, 80);
            return Clips(tentacle, new AnimationClip("hit").Key(0, "Hit", true).Key(0.3f, "Hit", false));
        }

        static void BuildPickups(PickupsManager pickups, MapController maps)
        {
            // One LandObject per LAND_OBJECT_TYPE, in enum order, each parked at (2000, 2000) with
            // an 80 by 80 collider.
            pickups.LandObjects = ((LandObject.LAND_OBJECT_TYPE[])Enum.GetValues(typeof(LandObject.LAND_OBJECT_TYPE))).Select(type =>
            {
                var lo = Comp<LandObject>("LandObject_" + type, pickups.transform, true, typeof(Animator));
                lo.Type = type;
                Placed(lo, 2000, 2000);
                Collider(lo.gameObject, 80, 80);
                // The football's sprite sits on an extra child Ball with its own Animator; every
                // other type holds its sprite directly.
                Transform holder = type == LandObject.LAND_OBJECT_TYPE.FOOTBALL ? Obj("Ball", lo.transform, true, typeof(Animator)).transform : lo.transform;
                lo.BlinkSprite = Comp<SpriteRenderer>("Sprite", holder);
                return lo;
            }).ToArray();
            // LandObjectFootball is the entry made for the last LAND_OBJECT_TYPE value.
            pickups.LandObjectFootball = pickups.LandObjects.Last();
            // The portal starts inactive, tagged portal.
            var portal = Obj("Portal", pickups.transform, false, typeof(GamePortal), typeof(Animator));
            portal.tag = "portal";
            Collider(portal, 80, 80);
            pickups.Portal = portal.GetComponent<GamePortal>();
            pickups.ForestLava = Placed(Comp<ForestLava>("ForestLava", World(maps, MapController.MAP_NAME.FOREST), true, typeof(Animator)), 2000, 2000);
            // The ivy starts inactive in the jungle map, tagged JungleIvy, with an explode clip
            // keyed at 1 s.
            var ivy = Obj("JungleIvy", World(maps, MapController.MAP_NAME.JUNGLE), false, typeof(Animator));
            ivy.tag = "JungleIvy";
            Clips(ivy, new AnimationClip("explode").Key(1f, "", false));
            Collider(ivy, 80, 80);
            pickups.JungleIvy = ivy.transform;
        }

        static void BuildUI(PixelDodgeManager manager, MyboxLocaleController locale)
        {
            // The object Commands.Show looks up by the name Canvas; every UI root below is its
            // child.
            var canvas = Obj("Canvas", null, true, typeof(CanvasScaleUpdater)).transform;

            // In game
            var ui = Comp<PixelDodgeUI>("PixelDodgeUI", canvas);
            // main_title_ui holds the title and the main menu, so both appear and vanish together.
            ui.main_title_ui = Obj("main_title_ui", ui.transform);
            Label("Title", ui.main_title_ui.transform, "PIXEL DODGERS");
            // Main menu
            var menu = Comp<MainMenuUI>("MainMenuUI", ui.main_title_ui.transform);
            // Menu stars start active with inactive Particles children; the lit and unlit sprites
            // are StarOn and StarOff.
            menu.Stars = Obj("Stars", menu.transform).transform;
            Stars(menu.Stars, "Star", true, "Particles", false);
            menu.StarOn = Art("star_on");
            menu.StarOff = Art("star_off");
            var start = ButtonObj("StartButton", menu.transform, "tap to start");
            menu.StartButton = start.transform;
            menu.LockedMessage = Label("LockedMessage", menu.transform, "locked", false).transform;
            menu.MenuPortal = Obj("MenuPortal", menu.transform, false, typeof(SpriteRenderer)).transform;
            Obj("PortalGlow", menu.MenuPortal, true, typeof(SpriteRenderer));
            menu.user_id_text = Label("user_id_text", menu.transform, "UID: ");
            menu.FacebookLeader = Obj("FacebookLeader", menu.transform, false).transform;
            menu.FacebookLeaderAvatar = Comp<Image>("FacebookLeaderAvatar", menu.FacebookLeader);
            // Texts handed to the locale controller: the start button's, the locked message and,
            // below, the six menu buttons'.
            var menuTexts = new List<GameObject> { start.GetComponentInChildren<Text>().gameObject, menu.LockedMessage.gameObject };
            // Six buttons named after the words, each labelled with the word in lower case: Store
            // gives StoreButton labelled store.
            var menuButtons = new[] { "Previous", "Next", "Store", "Settings", "Achievements", "Leaderboard" }.Select(name => ButtonObj(name + "Button", menu.transform, name.ToLower())).ToArray();
            menuTexts.AddRange(menuButtons.Select(b => b.GetComponentInChildren<Text>().gameObject));
            // A controller goes through them by explicit neighbours; the failsafe steps past one that is not on screen
            var (previous, next) = (menuButtons[0], menuButtons[1]);
            // Previous and Next flank the start button at x -250 and 250.
            Placed(previous, -250, 0); Placed(next, 250, 0);
            // The other four sit on a row at y -300, x from -375 in steps of 250: Store, Settings,
            // Achievements, Leaderboard at -375, -125, 125, 375.
            for (int i = 2; i < menuButtons.Length; i++) Placed(menuButtons[i], -375 + 250 * (i - 2), -300);
            // From Previous, right goes to start and down to Store; from Next, left to start and
            // down to Leaderboard; from start, down to Settings.
            previous.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnRight = start, selectOnDown = menuButtons[2] };
            next.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnLeft = start, selectOnDown = menuButtons[5] };
            start.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnLeft = previous, selectOnRight = next, selectOnDown = menuButtons[3] };
            // The failsafe goes on all six menu buttons and the start button.
            foreach (Button b in menuButtons.Append(start)) b.gameObject.AddComponent<GamepadNavigationFailsafe>();
            locale.ObjectsToTranslate = menuTexts;
            manager.MenuUI = menu;
            // Start is the default gamepad selection on the main menu.
            manager.DefaultGamepadSelectionMain = start;

            // The in-game HUD starts hidden.
            ui.game_ui = Obj("game_ui", ui.transform, false);
            ui.game_ui_timer = Label("game_ui_timer", ui.game_ui.transform, "0");
            ui.game_ui_top_time = Label("game_ui_top_time", ui.game_ui.transform, "0");
            ui.game_ui_coins = Label("game_ui_coins", ui.game_ui.transform, "0");
            // Four hearts, each starting with the full-heart sprite shown.
            ui.characterLives = Enumerable.Range(1, 4).Select(i =>
            {
                var heart = Comp<Heart>("Heart" + i, ui.game_ui.transform, true, typeof(Image), typeof(Animator));
                heart.fullHeart = Art("heart_full"); heart.emptyHeart = Art("heart_empty"); heart.poisonHeart = Art("heart_poison"); heart.poisonHeartGreyed = Art("heart_poison_grey");
                heart.GetComponent<Image>().sprite = heart.fullHeart;
                return heart;
            }).ToArray();
            ui.MonitorStars = Stars(ui.game_ui.transform, "MonitorStar", false, "Particles", false);
            var inGame = Obj("InGameUI", canvas).transform;
            manager.InGameUI = inGame;
            // continueTimer lives on the game object set by BuildGame, which is why that runs
            // first.
            manager.game_logic.continueTimer = Label("continueTimer", inGame, "3", false);

            // Game over
            var over = Obj("GameOverUI", canvas, false, typeof(GameOverUI));
            manager.GameOverUI = over.transform;
            ui.GameOverCounter = Obj("GameOverCounter", over.transform, true, typeof(Animator)).transform;
            ui.GameOverCounterPlatform = Comp<Image>("GameOverCounterPlatform", ui.GameOverCounter);
            // Eleven platform sprites: index 0 is UNIVERSAL and 1 to 10 follow the map ids.
            ui.GameOverCounterPlatforms = Enumerable.Range(0, 11).Select(i => Art("platform_" + (i == 0 ? "UNIVERSAL" : MapController.GetMapName(i).ToString()))).ToArray();
            ui.WithStarsCounter = Obj("WithStarsCounter", ui.GameOverCounter).transform;
            ui.GameOverCounterStars = Stars(ui.WithStarsCounter, "Star", false, "Shine", true);
            ui.NoStarsCounter = Obj("NoStarsCounter", ui.GameOverCounter, false).transform;
            ui.GameOverCounterMultiplierContainer = Obj("Multiplier", ui.GameOverCounter, false).transform;
            ui.GameOverCounterMultiplier = Label("GameOverCounterMultiplier", ui.GameOverCounterMultiplierContainer, "2");
            ui.GameOverCounterCounter = Label("GameOverCounterCounter", ui.GameOverCounter, "0");
            ui.GameOverButtons = Obj("GameOverButtons", over.transform, false).transform;
            over.GetComponent<GameOverUI>().ButtonPlay = ButtonObj("ButtonPlay", ui.GameOverButtons, "play");
            ButtonObj("ButtonShare", ui.GameOverButtons, "share");
            ui.GameOverMessage = Obj("GameOverMessage", over.transform, false, typeof(Animator)).transform;
            Clips(ui.GameOverMessage.gameObject, new AnimationClip("show").Key(0, "", true), new AnimationClip("hide").Key(0, "", false));
            ui.GameOverMessage3Stars = Label("GameOverMessage3Stars", ui.GameOverMessage, "get 3 stars to unlock the next world", false).transform;
            ui.GameOverMessageUnlocked = Obj("GameOverMessageUnlocked", ui.GameOverMessage, false).transform;
            ui.GameOverMessageUnlockedImage = Comp<Image>("GameOverMessageUnlockedImage", ui.GameOverMessageUnlocked);
            // Reverse of the platform list: index 0 to 9 are maps 1 to 10 and index 10 is
            // UNIVERSAL.
            ui.GameOverMessageUnlockedSprites = Enumerable.Range(0, 11).Select(i => Art("unlocked_" + (i == 10 ? "UNIVERSAL" : MapController.GetMapName(i + 1).ToString()))).ToArray();
            ui.ButtonContinueGameOverMessage = ButtonObj("ButtonContinueGameOverMessage", ui.GameOverMessage, "continue");
            var banners = Comp<BannerSystem>("BannerSystem", over.transform);
            Transform banner = null; // a part sits inside the banner declared before it
            // Each public GameObject field of BannerSystem becomes an inactive object named after
            // it. A name starting with Banner goes under BannerSystem and becomes the parent for
            // fields handled after it; any other goes under the latest banner, or at the root if
            // none came before. Names containing Button also get Image and Button.
            foreach (var f in typeof(BannerSystem).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            {
                var go = Obj(f.Name, f.Name.StartsWith("Banner") ? banners.transform : banner, false, f.Name.Contains("Button") ? new[] { typeof(Image), typeof(Button) } : new Type[0]);
                if (f.Name.StartsWith("Banner")) banner = go.transform;
                f.SetValue(banners, go);
            }
            // These lines reach banners by field name, so BannerBottomWinAPrice,
            // BannerTopEarnCoins, BannerMiddleGiftTime and BannerMiddleMission must be among the
            // fields filled above.
            banners.WinAPrizeFirstPriceInButton = Obj("WinAPrizeFirstPriceInButton", banners.BannerBottomWinAPrice.transform).transform;
            banners.EarnCoinsText = Label("EarnCoinsText", banners.BannerTopEarnCoins.transform, "earn coins");
            banners.GiftTimeText = Label("GiftTimeText", banners.BannerMiddleGiftTime.transform, "");
            banners.MissionText = Label("MissionText", banners.BannerMiddleMission.transform, "");
            banners.WinAPrizeText = Label("WinAPrizeText", banners.BannerBottomWinAPrice.transform, "win a prize");
            // The track starts inactive; its TrackAnimator's background is a child of the track.
            var track = Comp<FacebookBannerTrack>("FacebookBannerTrack", banners.transform, false, typeof(TrackAnimator));
            track.GetComponent<TrackAnimator>().background = Obj("background", track.transform).transform;
            track.ConnectContainer = Obj("ConnectContainer", track.transform).transform;
            track.ConnectPriceInButton = Obj("ConnectPriceInButton", track.ConnectContainer).transform;
            track.FriendsContainer = Obj("FriendsContainer", track.transform).transform;
            // Five inactive friend boxes, each holding a Picture image and Name and Score labels.
            track.FriendBoxes = Enumerable.Range(1, 5).Select(i =>
            {
                var box = Obj("FriendBox" + i, track.FriendsContainer, false).transform;
                Comp<Image>("Picture", box); Label("Name", box, ""); Label("Score", box, "");
                return box;
            }).ToArray();

            BuildStore(manager, canvas);
            BuildPrizes(manager, canvas);
            BuildSettings(manager, canvas);

            var popup = Comp<PopupUI>("PopupUI", canvas);
            Transform content = Popup(popup.gameObject);
            // Each public Transform field of PopupUI becomes an inactive label under Content, its
            // text the field name lower-cased with underscores as spaces: MESSAGE_UNLOCKED_MAP
            // reads message unlocked map.
            foreach (var f in typeof(PopupUI).GetFields().Where(f => f.FieldType == typeof(Transform)))
                f.SetValue(popup, Label(f.Name, content, f.Name.ToLower().Replace('_', ' '), false).transform);
            // Relies on the loop above having filled MESSAGE_UNLOCKED_MAP.
            popup.UnlockedMessageImage = Comp<Image>("UnlockedMessageImage", popup.MESSAGE_UNLOCKED_MAP);
            popup.ButtonContinue = ButtonObj("ButtonContinue", content, "continue");
            var share = Comp<PopupShare>("PopupShare", canvas);
            content = Popup(share.gameObject);
            share.Screenshot = Comp<Image>("Screenshot", content);
            share.ControllerFirstSelected = ButtonObj("ButtonShare", content, "share").gameObject;
            ButtonObj("ButtonClose", content, "close");
            // The message window starts inactive with an empty Message label.
            manager.MessageControl = Comp<MessageUI>("MessageUI", canvas, false);
            manager.MessageControl.Message = Label("Message", manager.MessageControl.transform, "");
            Comp<MessageUIStore>("MessageUIStore", canvas, false);
        }

        // A popup that its Animator's "show" and "hide" bring on screen and take away
        static Transform Popup(GameObject popup)
        {
            // show keys Content on at once; hide keys it off at 0.2 s.
            Clips(popup, new AnimationClip("show").Key(0, "Content", true), new AnimationClip("hide").Key(0.2f, "Content", false));
            // Content starts inactive under the popup; callers put the popup's parts inside it.
            return Obj("Content", popup.transform, false).transform;
        }

        static void BuildStore(PixelDodgeManager manager, Transform canvas)
        {
            var store = Comp<StoreUINew>("StoreUINew", canvas, false);
            manager.StoreUI = store;
            store.Veil = Obj("Veil", store.transform, true, typeof(Image)).transform;
            store.AvatarContainer = Obj("AvatarContainer", store.transform).transform;
            store.TextCoins = Label("TextCoins", store.transform, "0", true);
            store.TextName = Label("TextName", store.transform, "", true);
            store.TextLevel = Label("TextLevel", store.transform, "", true);
            store.TextUnlocked = Label("TextUnlocked", store.transform, "locked", false);
            store.TextUnlocked.gameObject.AddComponent<TranslateText>();
            store.ButtonPlay = ButtonObj("ButtonPlay", store.transform, "play", true).transform;
            // No button text here: the purchase button's label is TextButtonPurchase, made just
            // below.
            store.ButtonPurchase = ButtonObj("ButtonPurchase", store.transform, null, true).transform;
            store.TextButtonPurchase = Label("TextButtonPurchase", store.ButtonPurchase, "buy", true);
            // Play is the gamepad default in the character store.
            manager.DefaultGamepadSelectionCharacterStore = store.ButtonPlay.GetComponent<Button>();
            store.PowerupBoxes = Enumerable.Range(1, 5).Select(i =>
            {
                var box = Comp<StorePowerupBox>("PowerupBox" + i, store.transform);
                // Slots are numbered 1 to 5.
                box.SlotNumber = i;
                // Name and description use plain Text with TranslateText, not Label, so they carry
                // no TextFieldSettings.
                box.NameText = Comp<Text>("NameText", box.transform, true, typeof(TranslateText));
                box.DescriptionText = Comp<Text>("DescriptionText", box.transform, true, typeof(TranslateText));
                box.CostText = Label("CostText", box.transform, "", true);
                box.CostTextDisabled = Label("CostTextDisabled", box.transform, "", true);
                box.Icon = Comp<Image>("Icon", box.transform);
                box.ButtonPurchase = ButtonObj("ButtonPurchase", box.transform, "upgrade", true).transform;
                box.ButtonDisabled = Obj("ButtonDisabled", box.transform).transform;
                box.HasPowerupButton = Obj("HasPowerupButton", box.transform).transform;
                return box;
            }).ToArray();
            // Left, right and back buttons are not kept in any field.
            ButtonObj("ButtonLeft", store.transform, "<", true); ButtonObj("ButtonRight", store.transform, ">", true); ButtonObj("ButtonBack", store.transform, "back", true);
            store.LimitedTimeOfferPopup = Obj("LimitedTimeOfferPopup", store.transform).transform;
            // The limited offer popup's Content holds watch and cancel buttons and an avatar.
            Transform content = Popup(store.LimitedTimeOfferPopup.gameObject);
            store.LimitedTimeOfferPopupControllerFirstSelect = ButtonObj("ButtonWatch", content, "watch", true).gameObject;
            ButtonObj("ButtonCancel", content, "cancel", true);
            store.LimitedOffer_RewardedVideo_Avatar = Comp<Image>("Avatar", content);
            var iap = Comp<StoreLimitedOfferPopup_IAP>("LimitedTimeOfferPopup_IAP", store.transform);
            store.LimitedTimeOfferPopup_IAP = iap.transform;
            content = Popup(iap.gameObject);
            store.LimitedTimeOfferPopupControllerFirstSelect_IAP = ButtonObj("ButtonBuy", content, "buy", true).gameObject;
            // Three offers, each with an avatar, a name label and a store id slot that starts
            // null.
            iap.OfferAvatares = Enumerable.Range(1, 3).Select(i => Comp<Image>("Avatar" + i, content)).ToArray();
            iap.OfferNames = Enumerable.Range(1, 3).Select(i => Label("Name" + i, content, "", true)).ToArray();
            iap.OfferStoreIds = new string[3];
            iap.PurchaseCostText = Label("PurchaseCostText", content, "", true);

            var coins = Comp<StorePurchaseCoinsUI>("StorePurchaseCoinsUI", canvas);
            manager.PurchaseCoinsUI = coins;
            content = Popup(coins.gameObject);
            // Five options, each a button Option i with a label TextCostOption i inside, stored by
            // reflection into the public field of the same name.
            for (int i = 1; i <= 5; i++) typeof(StorePurchaseCoinsUI).GetField("TextCostOption" + i).SetValue(coins, Label("TextCostOption" + i, ButtonObj("Option" + i, content, null, true).transform, "", true));
            // Free coins is the gamepad default in this popup.
            coins.DefaultGamepadSelection = ButtonObj("FreeCoins", content, "free coins", true);
            ButtonObj("ButtonCancel", content, "cancel", true);
        }

        static void BuildPrizes(PixelDodgeManager manager, Transform canvas)
        {
            var prize = Comp<WinAPrizeUI>("WinAPrizeUI", canvas, false);
            manager.UIWinAPrize = prize;
            prize.Maquinola = Obj("Maquinola", prize.transform);
            prize.MaquinolaImageParts = Enumerable.Range(1, 3).Select(i => Comp<Image>("Part" + i, prize.Maquinola.transform)).ToArray();
            prize.maquinolaCostText = Label("maquinolaCostText", prize.Maquinola.transform, "", true);
            prize.AnimPalanca = Comp<Animator>("Palanca", prize.Maquinola.transform);
            prize.openBtn = ButtonObj("openBtn", prize.transform, "open", true).gameObject;
            prize.BtnBack = ButtonObj("BtnBack", prize.transform, "back", true).transform;
            prize.Ball4 = Obj("Ball4", prize.transform, false, typeof(Image), typeof(WinAPrizeBallDown)).transform;
            // Ball4 starts inactive; its default clip down fires TriggerBallJump and DisableBall
            // at 1 s, and Ball4Open's explode fires TriggerWinScreen at 1 s.
            Clips(prize.Ball4.gameObject, new AnimationClip("down").Event(1f, "TriggerBallJump").Event(1f, "DisableBall")).defaultClip = "down";
            prize.Ball4Open = Obj("Ball4Open", prize.transform, true, typeof(Image), typeof(WinAPrizeBallJump)).transform;
            Clips(prize.Ball4Open.gameObject, new AnimationClip("explode").Event(1f, "TriggerWinScreen"));
            prize.BgPrize = Obj("BgPrize", prize.transform, false).transform;
            prize.PrizedAvatarContainer = Obj("PrizedAvatarContainer", prize.transform, false).transform;
            prize.WinScreen = Obj("WinScreen", prize.transform, false).transform;
            prize.NewText = Label("NewText", prize.WinScreen, "", true);
            prize.CharNameText = Label("CharNameText", prize.WinScreen, "", true);
            prize.playBtn = ButtonObj("playBtn", prize.WinScreen, "play", true).gameObject;
            prize.shareBtn = ButtonObj("shareBtn", prize.WinScreen, "share", true).gameObject;
            prize.coinText = Label("coinText", prize.transform, "", true);

            var gift = Comp<GiftBoxUI>("GiftBoxUI", canvas, false);
            manager.UIGiftBox = gift;
            gift.GiftBoxAnim = Comp<Animator>("GiftBox", gift.transform);
            gift.openGiftButton = ButtonObj("openGiftButton", gift.transform, "open", true).gameObject;
            // The x3 and continue buttons start hidden; open is shown.
            gift.doubleGiftButton = ButtonObj("doubleGiftButton", gift.transform, "x3", false).gameObject;
            gift.ContinueButton = ButtonObj("ContinueButton", gift.transform, "continue", false).transform;
            gift.PrizeBg = Obj("PrizeBg", gift.transform, false).transform;
            gift.CoinsPrize = Obj("CoinsPrize", gift.transform, false).transform;
            gift.coinsText = Label("coinsText", gift.CoinsPrize, "", true);
            gift.PrizeCoinsShow = Obj("PrizeCoinsShow", gift.transform, false, typeof(Animator)).transform;
            var show = new AnimationClip("show");
            // Five coins with OrderToRetrieve 0 to 4, keyed on by show at 0, 0.1, 0.2, 0.3 and 0.4
            // s.
            for (int i = 0; i < 5; i++) { Comp<CoinAnimation>("Coin" + i, gift.PrizeCoinsShow, false, typeof(Image), typeof(Animator)).OrderToRetrieve = i; show.Key(0.1f * i, "Coin" + i, true); }
            Clips(gift.PrizeCoinsShow.gameObject, show);
            gift.PopupAskPushNotification = Obj("PopupAskPushNotification", gift.transform).transform;
            Transform content = Popup(gift.PopupAskPushNotification.gameObject);
            // Yes is the gamepad default in the push notification popup.
            gift.PopupAskPushNotificationControllerDefault = ButtonObj("ButtonYes", content, "yes", true);
            ButtonObj("ButtonNo", content, "no", true);
        }

        static void BuildSettings(PixelDodgeManager manager, Transform canvas)
        {
            var settings = Obj("SettingsUI", canvas, false).transform;
            manager.SettingsUI = settings;
            manager.settingsNormal = Obj("SettingsNormal", settings).gameObject;
            var buttons = manager.settingsNormal.transform;
            // Each option button is named after its component type and gets an Animator, a
            // translated Text child and the component T.
            void Setting<T>(string text) where T : Component
            {
                var b = ButtonObj(typeof(T).Name, buttons, null, true);
                b.gameObject.AddComponent<Animator>();
                Comp<Text>("Text", b.transform, true, typeof(TranslateText)).text = text;
                b.gameObject.AddComponent<T>();
            }
            Setting<SettingsButtonSound>("sound");
            Setting<SettingsButtonMusic>("music");
            Setting<SettingsButtonVibrate>("vibrate");
            Setting<SettingsButtonHelp>("help");
            Setting<SettingsButtonFacebook>("connect");
            Setting<SettingsButtonLanguage>("language");
            Setting<SettingsButtonRate>("rate us");
            Setting<SettingsButtonRestore>("restore");
            // The credits button is made without Setting: no Animator and no settings component.
            Comp<Text>("Text", ButtonObj("ButtonCredits", buttons).transform, true, typeof(TranslateText)).text = "credits";
            var facebook = buttons.GetComponentInChildren<SettingsButtonFacebook>(true);
            // Hands the button's own label, found even while inactive, to its textButton field.
            facebook.textButton = facebook.GetComponentInChildren<Text>(true);
            var credits = Comp<SettingsButtonCredits>("SettingsButtonCredits", settings); // stays on while the credits show
            credits.ButtonsContainer = buttons;
            credits.CreditsContainer = Obj("CreditsContainer", settings, false).transform;
            credits.user_id_text = Label("user_id_text", credits.CreditsContainer, "UID: ");
            manager.DefaultGamepadSelectionSettingsCredits = ButtonObj("ButtonBack", credits.CreditsContainer, "back", true);
            // The first child of the button row is SettingsButtonSound, the first option made, so
            // it is the default selection.
            manager.DefaultGamepadSelectionSettings = buttons.GetChild(0).GetComponent<Button>();
            ButtonObj("ButtonClose", settings, "close", true);
        }

        /// <summary>
        /// Field types that FillReferences satisfies with a new child object named after the field.
        /// </summary>
        static readonly HashSet<Type> childTypes = new HashSet<Type> { typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(Text), typeof(Image), typeof(Button), typeof(Animator), typeof(SpriteRenderer), typeof(Camera), typeof(AudioSource) };

        // What the scene file would have set for every remaining reference: the scene's single instance of a game
        // component, a child named after the field for a part, a blank asset for art and sound.
        static void FillReferences()
        {
            Assembly game = typeof(EndlessDodge).Assembly;
            // Every game-assembly MonoBehaviour made in this build, prefabs included; only these
            // have fields filled.
            var components = made.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(c => c.GetType().Assembly == game).ToList();
            // Candidates for single-instance references exclude prefabs.
            var scene = components.Where(c => !Engine.IsPrefab(c.gameObject)).ToList();
            foreach (MonoBehaviour c in components)
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Skips fields that are not Unity objects and fields already set; the
                    // comparison uses Unity's equality, so a destroyed object counts as empty.
                    if (!typeof(Object).IsAssignableFrom(f.FieldType) || (f.GetValue(c) is Object o && o != null)) continue;
                    Type t = f.FieldType;
                    if (t.Assembly == game)
                    {
                        // Filled only when exactly one scene component is of that type, subclasses
                        // included; none or several leave it null.
                        var only = scene.Where(s => t.IsInstanceOfType(s)).ToList();
                        if (only.Count == 1) f.SetValue(c, only[0]);
                    }
                    else if (childTypes.Contains(t))
                    {
                        var types = new List<Type>();
                        // A Text, Image, Button, Animator, SpriteRenderer, Camera or AudioSource
                        // field gets a child with that component; a GameObject, Transform or
                        // RectTransform field gets a child with an Animator instead.
                        if (t != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(t)) types.Add(t);
                        else types.Add(typeof(Animator));
                        // Button-named GameObject and Transform fields also get Image and Button:
                        // a field named PlayButton or BackBtn does, ConnectPriceInButton does not.
                        if ((t == typeof(GameObject) || t == typeof(Transform)) && (f.Name.EndsWith("Button") || f.Name.EndsWith("Btn")) && !f.Name.EndsWith("InButton")) types.AddRange(new[] { typeof(Image), typeof(Button) });
                        // A price's amount sits inside its price mark
                        Transform parent = f.Name.EndsWith("Amount") && c.GetType().GetField(f.Name[..^6])?.GetValue(c) is Transform mark ? mark : c.transform;
                        GameObject child = Obj(f.Name, parent, true, types.Distinct().ToArray());
                        // A GameObject field gets the child itself, any other the child's
                        // component of the field type.
                        f.SetValue(c, t == typeof(GameObject) ? child : (object)child.GetComponent(t));
                    }
                    else if (t == typeof(Sprite)) f.SetValue(c, Art(f.Name));
                    else if (t == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
                    else if (t == typeof(Material)) f.SetValue(c, new Material { name = f.Name });
                    else if (t == typeof(Font)) f.SetValue(c, new Font { name = f.Name });
                    else if (t == typeof(Texture2D)) f.SetValue(c, new Texture2D(2, 2) { name = f.Name });
                    else if (t == typeof(RenderTexture)) f.SetValue(c, new RenderTexture(256, 256, 24) { name = f.Name });
                }
        }
    }
}
