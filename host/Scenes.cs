// The start: what Unity's player, the game's two scenes and its prefabs give the game. Prepare
// makes a new process of the game (statics, PlayerPrefs) and registers the loading scene and
// "MainScene", the animation clips and the contents of the prefabs the code reads (arrays,
// sprites, data files, views); Boot then loads the first scene and plays frames until MainScene's
// Main has started. The program (Program.cs) and the tests start the game this same way.
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace GameHost
{
    public static class Scenes
    {
        static Main main;

        /// <summary>Starts the game as a player's launch does: Prepare, the loading scene, then
        /// MainScene, up to the end of Main.Start and one frame more.</summary>
        public static void Boot(string prefsFile = null)
        {
            Prepare(prefsFile);
            Player.LoadScene("Loader");
            for (int i = 0; i < 1000 && (main == null || !main.init); i++) Player.Frames(1);
            if (main == null || !main.init)
                throw new InvalidOperationException("MainScene did not start:\n" + string.Join("\n", Player.Errors));
            // what Main.Start opened starts too before the player's first input
            Player.Frames(1);
        }

        /// <summary>A new process of the game, not started yet: the previous one ended (Kill), a fresh
        /// player (PlayerPrefs read from prefsFile, or UNITY_PREFS_FILE, or playerprefs.json), the
        /// game's statics new, the clips, prefabs and both scenes registered; Player.LoadScene("Loader")
        /// starts it. The game server stand-in is started once per process unless GAME_SERVER_URL
        /// already names one.</summary>
        public static void Prepare(string prefsFile = null)
        {
            if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", new GameServer.Server().Start(0));
            Kill();
            Player.Reset(prefsFile);
            main = null;
            Fresh(t => !t.IsSubclassOf(typeof(Booster)));
            Clips();
            Prefabs();
            Player.AddScene("Loader", Loader);
            Player.AddScene("MainScene", MainScene);
        }

        /// <summary>Ends the running game as the end of its process would, without OnApplicationQuit:
        /// the engine's idle-hint timer thread stops.</summary>
        public static void Kill() => ValviVik.com.nova.core.gameEngine.match.swap.SwapWork.Instance.Finish();

        // Static state as a new process has it: statics outlive scenes, and tests boot many times in
        // one process. In the game and the SDK stand-ins each static field goes back to its default
        // and each class's initializer runs again, GameEvents' first (the others' subscribe to it);
        // a readonly static keeps its object (compiled code may hold it), made like the new one.
        static void Fresh(Func<Type, bool> which)
        {
            Type[] types = new[] { typeof(Main).Assembly, typeof(JSONObject).Assembly }.SelectMany(a => a.GetTypes())
                .Where(t => !t.ContainsGenericParameters && which(t)).OrderBy(t => t != typeof(GameEvents)).ToArray();
            foreach (Type type in types)
                foreach (FieldInfo f in type.GetFields(Statics))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            foreach (Type type in types.Where(t => t.TypeInitializer != null))
            {
                FieldInfo[] kept = type.GetFields(Statics).Where(f => f.IsInitOnly).ToArray();
                object[] old = kept.Select(f => f.GetValue(null)).ToArray();
                Il(type, il => il.Emit(OpCodes.Call, type.TypeInitializer))(null);
                for (int i = 0; i < kept.Length; i++)
                {
                    object made = kept[i].GetValue(null);
                    Il(type, il => { il.Emit(OpCodes.Ldarg_0); il.Emit(OpCodes.Unbox_Any, kept[i].FieldType); il.Emit(OpCodes.Stsfld, kept[i]); })(old[i]);
                    if (made != null && old[i] != null && !(made is string) && !made.GetType().IsArray && !made.GetType().IsValueType)
                        for (Type t = made.GetType(); t != null; t = t.BaseType)
                            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                                f.SetValue(old[i], f.GetValue(made));
                }
            }
        }

        const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // IL run in the type's module: the initializer called again, a readonly static set back
        static Action<object> Il(Type type, Action<ILGenerator> body)
        {
            var method = new DynamicMethod("Fresh", null, new[] { typeof(object) }, type.Module, true);
            ILGenerator il = method.GetILGenerator();
            body(il);
            il.Emit(OpCodes.Ret);
            return (Action<object>)method.CreateDelegate(typeof(Action<object>));
        }

        // The booster singletons come into being on their first use (Main.Start), from the prefabs
        // GameConfig has woken with: made new here, after GameConfig's Awake.
        class BoosterSingletons : MonoBehaviour
        {
            void Awake() => Fresh(t => t.IsSubclassOf(typeof(Booster)));
        }

        // The "booster locked" panel is woken with the scene (LevelStart's Awake reads
        // BoosterBlocked.Instance) and off the screen until a locked booster is tapped (InitInfo).
        class HiddenOnceAwake : MonoBehaviour
        {
            void Awake() => gameObject.SetActive(false);
        }

        // The clips of the game's animation assets that the code waits on or that send an
        // animation event (see Player.Clip); other triggers are states of one frame.
        static void Clips()
        {
            Player.Clip("landing", 0.4f, null, "FallAnimationEnd");
            Player.Clip("falling", 0.4f, null, "FallEnd");
            Player.Clip("mimicPlay", 1f, null, "FinishMimic");
            Player.Clip("Blowing", 0.5f, null, "OnBlowAnimationEnd");
            Player.Clip("Spawning", 0.5f);
            // effects: a CustomAnimation's controller (named after the prefab's field) or the state
            // played on it; the clip's event removes the effect
            foreach (string effect in new[] { "blowAnimation", "boosterLolipopAnimation", "BlockerFreez", "BlockerMove", "CakeStage1", "CakeStage2", "CakeStage3" })
                Player.Clip(effect, 0.5f, null, "DestroyObject");
            Player.Clip("drive", 0.4f, "Base Layer.fish_dives");
            Player.Clip("comesUp", 0.4f, "Base Layer.fish_comes_up");
        }

        // ---- the loading scene -------------------------------------------------------------------

        static void Loader()
        {
            GameObject loader = Ui("Loader", Ui("Canvas", null));
            loader.AddComponent<Loader>();
            foreach (string image in new[] { "popupBG", "vertical", "progressVert", "MainProgress" }) Ui(image, loader).AddComponent<Image>();
            Ui("progressTextVect", loader).AddComponent<Text>();
        }

        // ---- MainScene ---------------------------------------------------------------------------

        // Objects wake in the order they are made: DialogShadow before Framework, GameConfig before
        // GameField, ChartboostManager before Welcome; Main and GameMain start last.
        static void MainScene()
        {
            Camera.main.gameObject.AddComponent<CameraControls>();
            GameObject canvas = Ui("Canvas", null);
            Ui("Panel", Ui("DialogShadow", canvas));
            ChartboostManager chartboost = Add<ChartboostManager>();
            Add<Framework>();
            GameConfig config = Add<GameConfig>();
            Config(config);
            config.gameObject.AddComponent<BoosterSingletons>();
            Add<IncludeDll>();
            Add<DoOnMainThread>();
            Add<DialogManager>();
            Add<GameField>();
            Add<FieldBackground>();
            Add<FacebookInterface>();
            Add<Payments>();
            Add<Http>();
            Add<SoundCollection>();
            Add<ApplovinListener>();

            MapEpisodesBG mapBG = Ui("mapBG", canvas).AddComponent<MapEpisodesBG>();
            GameObject map = Ui("Map", canvas);
            GameObject mapPic = Ui("mapPic", Ui("scrollView", map));
            GameObject chips = Ui("levelChips", mapPic);
            Ui("arrowAnim", chips);
            for (int id = 1; id <= GameConfig.LEVELS_COUNT; id++)
            {
                var chip = new GameObject("levelChip" + id);
                chip.transform.SetParent(chips.transform, false);
                chip.AddComponent<LevelChip>();
            }
            GameObject episodes = Ui("episodes", mapPic);
            for (int id = 2; id <= 8; id++)
            {
                // a locked gate: the coins (shown once it is open) and the friends' avatars hidden
                GameObject gate = Ui("EpisodeUnlock" + id, episodes);
                for (int a = 1; a <= 3; a++)
                {
                    GameObject avatar = Ui("avatar" + a, gate);
                    Ui("coin", avatar).SetActive(false);
                    Ui("avatarHolder", avatar).SetActive(false);
                }
                gate.AddComponent<EpisodeUnlockItem>();
            }
            Player.Seal(chips);
            Player.Seal(episodes);
            Map mapView = map.AddComponent<Map>();
            mapView.levelChips = chips.transform;
            mapView.mapBG = mapBG;
            mapView.width = 720;
            mapView.height = 1280;

            GameObject bar = Ui("StatusBar", canvas);
            Ui("settingsOn", Ui("settings", bar)).AddComponent<SoundSettings>().isIngame = false;
            StatusBar statusBar = bar.AddComponent<StatusBar>();
            statusBar.buttonMoreGame = MoreGames(Ui("buttonMoreGame", bar), chartboost);
            statusBar.width = 1280;
            statusBar.height = 720;

            GameObject blocked = Ui("BoosterBlocked", canvas);
            blocked.AddComponent<BoosterBlocked>();
            blocked.AddComponent<HiddenOnceAwake>();
            Ui("LevelPreloaderAnimation", canvas).AddComponent<LevelPreloaderAnimation>();
            Welcome welcome = Ui("Welcome", canvas).AddComponent<Welcome>();
            welcome.btnMoreHoriz = MoreGames(Ui("btnMoreHoriz", welcome.gameObject), chartboost);
            welcome.btnMoreVertical = MoreGames(Ui("btnMoreVertical", welcome.gameObject), chartboost);
            Tutorials(canvas);

            main = Add<Main>();
            main.shopData = Data("shop");
            main.progressivData = Data("progressiv");
            main.matchesData = Data("matches");
            Add<GameMain>();
        }

        // The tutorial overlay and its steps, as the scene holds them: a step per object, of its
        // kind, with its level and its two layouts (what each step asks is the game's, Tutorial
        // sets it up). The steps are made first so that they wake before Tutorial hides them.
        static void Tutorials(GameObject canvas)
        {
            TutorialStep[] steps = { Step<TutorialStep>(1), Step<TutorialStep>(1), Step<TutorialStepBoosterActive>(5), Step<TutorialStepPreGame>(18) };
            GameObject tutorial = Ui("Tutorial", canvas);
            foreach (TutorialStep step in steps) step.transform.SetParent(tutorial.transform, false);
            tutorial.AddComponent<Tutorial>();
        }

        static TutorialStep Step<T>(int level) where T : TutorialStep
        {
            T step = Ui("step" + level, null).AddComponent<T>();
            step.levelKey = level;
            step.Horiz = Ui("popupHoriz", step.gameObject);
            step.Vertical = Ui("popupVertical", step.gameObject);
            return step;
        }

        // GameConfig's prefabs and sprites, as the scene's inspector holds them: pieces whose
        // code indexes an array by colour or state get their component and array here; the other
        // prefab fields are blank prefabs named after the field.
        static void Config(GameConfig config)
        {
            config.cellGraphic = Piece<GameCell>("cellGraphic", c => c.graphic = Child(c.gameObject, "CellGraphic").AddComponent<CellGraphic>()).gameObject;
            config.ballGraphic = Piece<Ball>("ballGraphic", b =>
            {
                b.ballsSprites = Art("ball", 6);
                b.marker = Child(b.gameObject, "marker").AddComponent<MarkerView>();
            }).gameObject;
            config.ballStrippedGraphic = Piece<BallStripped>("ballStrippedGraphic", b => b.ballsSprites = Art("striped", 6)).gameObject;
            config.ballWrappedGraphic = Piece<BallWrapped>("ballWrappedGraphic", b => b.ballsSprites = Art("wrapped", 6)).gameObject;
            config.ballTCombo = Piece<BallTCombo>("ballTCombo", b => b.ballsSprites = Art("tcombo", 6)).gameObject;
            config.cannonBoost = Piece<CannonBoost>("cannonBoost", b =>
            {
                b.ballsSprites = Art("cannon", 6);
                typeof(CannonBoost).GetField("simpleElementArr", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(b, Art("cannonShot", 6));
            }).gameObject;
            config.scoresAnimationGraphic = Piece<ScoreAnimation>("scoresAnimationGraphic", s => s.colors = Enumerable.Repeat(new Color(1f, 1f, 1f, 1f), 6).ToArray()).gameObject;
            config.staticRootElement = Piece<StaticRootElement>("staticRootElement", r => r.sprites = Art("root", 6)).gameObject;
            config.moveRootElement = Piece<MoveRootElement>("moveRootElement", r =>
            {
                r.sprites = Art("moveRoot", 6);
                r.fishPrefabs = Enumerable.Range(1, 6).Select(i => Piece<Animator>("fish" + i, null).gameObject).ToArray();
                r.fishOffsetPosition = new Vector3[6];
            }).gameObject;
            config.puzzleDrop = Piece<PuzzleDrop>("puzzleDrop", p =>
            {
                p.wings = Art("wing", 8);
                p.ballsSprites = Art("puzzleDrop", 8);
            }).gameObject;
            config.blockerStatic = Piece<BlockerHard>("blockerStatic", b => b.stateSprites = Art("wrapper", 5)).gameObject;
            config.blockerMove = Piece<BlockerMove>("blockerMove", b => b.stateSprites = Art("mover", 5)).gameObject;
            config.puzzleDropUI = Art("puzzleDropUI", 8);
            // the fans fly at their speed (world units a second) across the screen
            config.boosterFanVertical = Piece<SpeedCustomAnimation>("boosterFanVertical", f => f.speed = 10f).gameObject;
            config.boosterFanHorizontal = Piece<SpeedCustomAnimation>("boosterFanHorizontal", f => f.speed = 10f).gameObject;
            // Booster.SetIcon picks the icon by name: "booster" + id, "booster11" (jackpot), fan_v, fan_h
            config.boostersIcons = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 13, 101, 111 }.Select(id => Art("booster" + id)).Concat(new[] { Art("fan_v"), Art("fan_h") }).ToArray();
        }

        // ---- prefabs loaded from Resources/Prefabs -----------------------------------------------

        static void Prefabs()
        {
            // the stars and the pre-game boosters' row are in the popup
            LevelStart start = Dialog<LevelStart>();
            start.icons = Art("task", 4);
            start.boosters = Child(start.gameObject, "boosters");
            start.boosterPrefab = Piece<LevelStartBoosterIcon>("boosterPrefab", null).gameObject;
            (start.star1, start.star2, start.star3) = (Child(start.gameObject, "star1"), Child(start.gameObject, "star2"), Child(start.gameObject, "star3"));
            LevelCompleted completed = Dialog<LevelCompleted>();
            (completed.star1, completed.star2, completed.star3) = (Child(completed.gameObject, "star1"), Child(completed.gameObject, "star2"), Child(completed.gameObject, "star3"));
            Dialog<LevelStartAnimation>().icons = Art("task", 4);
            Dialog<MainGame>().items = Art("task", 4);
            Dialog<MainGameVertical>().items = Art("task", 4);
            Dialog<LevelStart>().targetsView = Targets(Dialog<LevelStart>(), false);
            Dialog<LevelStartAnimation>().targetView = Targets(Dialog<LevelStartAnimation>(), false);
            Dialog<LevelFailedIngame>().targetView = Targets(Dialog<LevelFailedIngame>(), false);
            Dialog<MainGame>().targetView = Targets(Dialog<MainGame>(), true);
            Dialog<MainGameVertical>().targetView = Targets(Dialog<MainGameVertical>(), true);
            Dialog<MainGame>().boosterMain = Child(Dialog<MainGame>().gameObject, "boosterMain").AddComponent<BoosterMenu>();
            Dialog<MainGameVertical>().boosterMain = Child(Dialog<MainGameVertical>().gameObject, "boosterMain").AddComponent<BoosterMenu>();

            Bank bank = Dialog<Bank>();
            bank.jsonData = Data("bank");
            // a pack's bonus badge is hidden unless the pack has a bonus
            bank.bankItem = Piece<BankItem>("bankItem", item =>
            {
                item.coins = Art("coins", 5);
                item.FreeGold = Child(item.gameObject, "FreeGold");
                item.FreeGold.SetActive(false);
            }).gameObject;
            bank.coinsBought = Child(bank.gameObject, "coinsBought").AddComponent<CoinsBought>();
            bank.coinsBought.coins = Enumerable.Range(1, 8).Select(i => Child(bank.coinsBought.gameObject, "coin" + i).GetComponent<Image>()).ToArray();
            // the free-coins video button and its label sit in go_Ads, hidden when no video may be shown
            bank.go_Ads = Child(bank.gameObject, "go_Ads");
            bank.VideoButton.transform.SetParent(bank.go_Ads.transform, false);
            bank.tf_Ads.transform.SetParent(bank.go_Ads.transform, false);

            OfferPopup offer = Dialog<OfferPopup>();
            offer.OfferJson = Data("offers");
            // each offer's own texts (and the boosters offer's boosters) are in its object
            (offer.coinsOffer, offer.boosterOffer) = (Child(offer.gameObject, "coinsOffer"), Child(offer.gameObject, "boosterOffer"));
            foreach (Text text in new[] { offer.text_old_priceCoins, offer.text_count_coins }) text.transform.SetParent(offer.coinsOffer.transform, false);
            foreach (Text text in new[] { offer.text_old_priceBooster, offer.text_count_boosterCoins }) text.transform.SetParent(offer.boosterOffer.transform, false);
            offer.boosts = Enumerable.Range(1, 3).Select(i => Child(offer.boosterOffer, "boost" + i)).ToArray();
            // the out-of-moves "Free Moves" label is on its video button
            LevelFailedIngame failed = Dialog<LevelFailedIngame>();
            failed.tf_Ads.transform.SetParent(failed.buttonAds.transform, false);

            Shop shop = Dialog<Shop>();
            shop.items = Enumerable.Range(1, 3).Select(i => Child(shop.gameObject, "popupBG/item" + i).AddComponent<ShopItem>()).ToArray();
            foreach (ShopItem item in shop.items)
            {
                item.boosterIcons = Enumerable.Range(1, 3).Select(i => Child(item.gameObject, "booster" + i).GetComponent<Image>()).ToArray();
                item.Counters = Enumerable.Range(1, 3).Select(i => Child(item.gameObject, "booster" + i + "/count").GetComponent<Text>()).ToArray();
            }
            // a friend row: unticked, its plus shown
            Dialog<AskForHelp>().friendItem = Piece<FriendItem>("friendItem", f =>
            {
                Child(f.gameObject, "buttonPlusIdle").AddComponent<Toggle>().isOn = true;
                Child(f.gameObject, "buttonTickIdle").SetActive(false);
            }).gameObject;
            Help help = Dialog<Help>();
            help.steps = Enumerable.Range(1, 3).Select(i => Child(help.gameObject, "container/content/page" + i).GetComponent<Image>()).ToArray();
        }

        // A goals view: the goals panel with four slots, and the puzzle-drop panel (its nests in
        // game).
        static TargetsUIView Targets(Component owner, bool inGame)
        {
            TargetsUIView view = Child(owner.gameObject, "targetsView").AddComponent<TargetsUIView>();
            view.TargetPanel = Child(view.gameObject, "TargetPanel").AddComponent<TargetUIPanelView>();
            for (int i = 1; i <= 4; i++) Child(view.TargetPanel.gameObject, "target" + i).AddComponent<IngradientTargetItem>();
            GameObject drops = Child(view.gameObject, "PuzzleDropPanel");
            view.PuzzleDropPanel = inGame ? drops.AddComponent<PuzzleDropInGamePanelView>() : drops.AddComponent<TargetUIPanelView>();
            return view;
        }

        // ---- helpers -----------------------------------------------------------------------------

        static T Add<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

        // A more-games button: its click, wired in the scene, shows the page through the manager.
        static GameObject MoreGames(GameObject button, ChartboostManager manager)
        {
            button.AddComponent<Button>().onClick.AddListener(manager.ShowMoreGames);
            return button;
        }

        static GameObject Ui(string name, GameObject parent)
        {
            var g = new GameObject(name);
            g.AddComponent<RectTransform>();
            if (parent != null) g.transform.SetParent(parent.transform, false);
            return g;
        }

        // A child found or made blank (the prefab's own auto-fill).
        static GameObject Child(GameObject parent, string path) => parent.transform.Find(path).gameObject;

        static T Dialog<T>() where T : Component => ((GameObject)Resources.Load("Prefabs/" + typeof(T).Name)).GetComponent<T>();

        static T Piece<T>(string name, Action<T> fill) where T : Component
        {
            T piece = Player.Prefab(name).AddComponent<T>();
            fill?.Invoke(piece);
            return piece;
        }

        static TextAsset Data(string name) => Resources.Load<TextAsset>("data/" + name);

        static Sprite Art(string name)
        {
            Sprite sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        static Sprite[] Art(string name, int count) => Enumerable.Range(1, count).Select(i => Art(name + i)).ToArray();
    }
}
