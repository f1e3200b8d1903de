/*
 * Holds game-wide settings as static members, so any script can read them without a reference to
 * the component. There are two groups of values. The first is numeric sizes, timings and string
 * codes, which NovaConfig assigns. The second is prefab, animator and sprite references: they are
 * set in the Inspector on instance fields, and Awake copies each into an upper-case static mirror.
 * Until Awake has run, the mirrors it fills are null and most string codes are unset. Field
 * dimensions come from cell size times cell count, and two helpers convert grid rows into vertical
 * offsets.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour
{
	public static int LIFE_RESTORE_TIME = 1800;

	/// <summary>
	/// Starts at 9 and can be changed at runtime through the fieldSize setter. Get_Shiffling_Y
	/// reads it on every call.
	/// </summary>
	public static int FIELD_SIZE = 9;
	public static int LEVELS_COUNT = 160;
	public static int CELL_SIZE_X = 95;
	public static int CELL_SIZE_Y = 95;
	/// <summary>
	/// Computed once when the class is first initialized: 9 * 95 = 855 for both width and height.
	/// Changing FIELD_SIZE or the cell sizes later does not recompute these. Only
	/// InitFieldWidthHeight overwrites them.
	/// </summary>
	public static int FIELD_WIDTH = FIELD_SIZE * CELL_SIZE_X;
	public static int FIELD_HEIGHT = FIELD_SIZE * CELL_SIZE_Y;
	public static int BALLS_COUNT = 6; // DEFAULT //should be less that FIELD_SIZE
	public static int COLORS_COUNT = 6; // DEFAULT
	public static int COUNT_LOCKERS = 7; // DEFAULT

	public static int BALL_MAX_SPEED = 800;
	public static int BALL_ACCELEARATION = 160;
	public static int SCORES_COUNT_FOR_BALL = 60;

	/// <summary>
	/// Declared const, so they are fixed at compile time, unlike the static ints above, which any
	/// code can reassign.
	/// </summary>
	public const float NEXT_DROP_COLUMN_WAIT_SECONDS = 0.1f;
	public const float NEXT_DROP_ELEMENT_WAIT_SECONDS = 0.12f;
	public const float NEXT_DROP_ROW_WAIT_SECONDS = 0.01f;

	public const float DROP_ALPHA_ANIMATION_TIME = 0.2f;
	public const float MOVE_ROOT_BEFORE_UP_PAUSE = 0.4f;
	/// <summary>
	/// Copied from MOVE_ROOT_BEFORE_UP_PAUSE (0.4) when the type initializes. Because it is a
	/// static non-const float, it can be reassigned later without touching the constant.
	/// </summary>
	public static float PAUSE_BEFORE_DROP = MOVE_ROOT_BEFORE_UP_PAUSE;
	
	/// <summary>
	/// Each Inspector field here is paired with an upper-case static mirror. Awake copies the field
	/// into its mirror, so other code can reach the asset without finding this component.
	/// </summary>
	public TextAsset levelsFile;
	public static TextAsset LEVELS_FILE;
	public static GameObject SHADOW;
	public GameObject shadow;
	[Header("Animator:")]
	public RuntimeAnimatorController boosterFeetsAnimation;
	public RuntimeAnimatorController boosterSwapAnimation;
	public RuntimeAnimatorController boosterLolipopAnimation;
	public static RuntimeAnimatorController BOOSTER_TEETH_ANIM;
	public static RuntimeAnimatorController BOOSTER_SWAP_ANIMATION;
	public static RuntimeAnimatorController BOOSTER_LOLIPOP_ANIMATION;

	[Header("Ball:")]
	public GameObject ballCoconutGraphic;
	public GameObject ballStrippedGraphic;
	public GameObject ballTCombo;
	public GameObject ballWrappedGraphic;
	public GameObject ballBombGraphic;
	public GameObject ballFishGraphic;
	public GameObject ballTimeBomb;


	public GameObject cannonBoost;
	
	[Header("Graphic")]
	public GameObject ballGraphic;
	public GameObject cellGraphic;
	public GameObject blockerWholeGraphic;
	public GameObject teleportGraphic;
	public GameObject glassGraphic;
	public GameObject glassSpecGraphicStaticRoot;
	public GameObject glassSpecGraphicMoveRoot;
	public GameObject blockerNetGraphic;
	public GameObject blockerCreamGraphic;
	public GameObject blockerHard;
	public GameObject blockerMove;
	public GameObject  blockerRespawnGraphic;
	public GameObject blockerStatic;
	public GameObject candyAnimation;
	public GameObject comboGraphic;
	public GameObject scoresAnimationGraphic;
	public GameObject ballIngradientsGraphic;
	
	[Header("Boosters:")]
	public GameObject boosterIconJellyfish;
	public GameObject boosterIconExtraMoves_3;
	public GameObject boosterIconExtraMoves;
	public GameObject boosterIconLolipop;
	public GameObject boosterIconColorBomb;
	public GameObject boosterIconCoconut;
	public GameObject boosterIconFreeMove;
	public GameObject boosterIconExtraTime;
	public GameObject boosterIconSpecial;
	public GameObject boosterIconSweetTeeth;
	public GameObject boosterIconAddBombTime;
	public GameObject boosterIconJackpot;
	public GameObject boosterIconLplusT;
	public GameObject boosterFanHorizontal;
	public GameObject boosterFanVertical;
	
	[Header("RootElements:")]
	public GameObject staticRootElement;
	public GameObject moveRootElement;
	
	[Header("Target:")]
	public GameObject targetItem;
	
	[Header("Drop Elements:")]
	public GameObject puzzleDrop;
	
	[Header("Target UI")]
	public Sprite markerUI;
	public Sprite moveRootUI;
	public Sprite[] puzzleDropUI;
	public Sprite[] boostersIcons;
	public TargetUIConfig targetsUI;

	//static

	public static GameObject CELL_GRAPHIC;
	/// <summary>
	/// Static mirrors filled by Awake. Any mirror that Awake never assigns keeps null unless other
	/// code stores a value in it.
	/// </summary>
	public static GameObject BALL_SIMPlE_GRAPHIC;
	public static GameObject BALL_STRIPPED_GRAPHIC;
	public static GameObject BALL_T_COMBO;
	public static GameObject BALL_WRAPPED_GRAPHIC;
	public static GameObject BALL_FISH_GRAPHIC;
	public static GameObject BALL_COCONUT_GRAPHIC;
	public static GameObject BALL_BOMB_GRAPHIC;
	public static GameObject BALL_INGRADIENTS_GRAPHIC;
	public static GameObject BALL_LICORICE_GRAPHIC; // wrap
	public static GameObject BALL_TIMEBOMB_GRAPHIC;
	public static GameObject CANDY_ANIMATION;
	public static GameObject SCORES_ANIMATION_GRAPHIC;
	public static GameObject COMBO_GRAPHIC;
	public static GameObject GLASS_GRAPHIC;
	public static GameObject GLASS_SPEC_GRAPHIC_STATIC_ROOT;
	public static GameObject GLASS_SPEC_GRAPHIC_MOVE_ROOT;
	public static GameObject BLOCKER_WHOLE_GRAPHIC;
  	public static GameObject BLOCKER_MOVER;
    public static GameObject BLOCKER_NET_GRAPHIC;
    public static GameObject BLOCKER_HARD;	
	public static GameObject BLOCKER_CREAM_GRAPHIC;
	public static GameObject BLOCKER_RESPAWN_GRAPHIC;
	public static GameObject BLOCKER_WRAPPER_GRAPHIC;
	public static GameObject SELECTION_GRAPHIC;

	public static GameObject TELEPORT_GRAPHIC;

	public static GameObject BLOW_SIMPLE_ANIM;
	public static GameObject BLOW_WRAPPED_BIG;
	public static GameObject BLOW_STRIPPED_ANIM;
	public static GameObject BLOW_GLASS_ANIM;
	public static GameObject BLOW_CREAM_ANIM;
	public static GameObject BLOW_RESPAWN_ANIM;
	public static GameObject BLOW_NET_ANIM;
	public static GameObject BLOW_WRAPPER_ANIM;
	public static GameObject SPECIAL_CREATE_ANIM;
	public static GameObject REMBO_BLOW_ANIM;
	public static GameObject STRIPPED_REMBO_ANIM;
	public static GameObject STRIPPED_BIG_HOR;
	public static GameObject STRIPPED_BIG_VER;
	public static GameObject FAll_SIMPLE_ANIM;
	public static GameObject FAll_STRIPPED_HOR;
	public static GameObject FAll_STRIPPED_VER;
	public static GameObject FAll_WRAPPED_ANIM;
	public static GameObject BLOCKER_RESPAWN_ANIMATION;

	public static GameObject BOOSTER_HAND_ANIM;
	public static GameObject BOOSTER_SPOON_ANIM;
	public static GameObject BOOSTER_ICON_JELLYFISH;
	public static GameObject BOOSTER_ICON_EXTRA_MOVES_3;
    public static GameObject BOOSTER_ICON_EXTRA_MOVES;
	public static GameObject BOOSTER_ICON_LOLIPOP;
	public static GameObject BOOSTER_ICON_COLOR_BOMB;
	public static GameObject BOOSTER_ICON_COCONUT;
	public static GameObject BOOSTER_ICON_FREE_MOVE;
	public static GameObject BOOSTER_ICON_EXTRA_TIME;
	public static GameObject BOOSTER_ICON_SPECIAL;
	public static GameObject BOOSTER_ICON_SWEET_TEETH;
	public static GameObject BOOSTER_ICON_ADD_BOMB_TIME;
	public static GameObject BOOSTER_ICON_JACKPOT;
	public static GameObject BOOSTER_ICON_L_PLUS_T;
	public static GameObject CANNON_BOOST;
	public static GameObject BOOSTER_FAN_HORIZONTAL;
	public static GameObject BOOSTER_FAN_VERTICAL;
	
	public static GameObject STATIC_ROOT_ELEMENT;
	public static GameObject MOVE_ROOT_ELEMENT;
	
	public static GameObject TARGET_ITEM;
	
	public static GameObject PUZZLE_DROP;
	public static Sprite MARKER_UI;
	public static Sprite MOVE_ROOT_UI;
	public static Sprite[] PUZZLE_DROP_UI;
	public static Sprite[] BOOSTERS_ICON;

	/// <summary>
	/// Codes set by NovaConfig. The private setters mean only this class can change them.
	/// </summary>
	public static string MAP_GLASS{ get; private set;}
	public static string MAP_GLASS_HARD{ get; private set; }
	
	public static string MAP_CREAM { get; private set; }
	public static string MAP_CREAM_GLASS { get; private set; }
	public static string MAP_CREAM_GLASS_HARD { get; private set; }
	
	public static string MAP_RESPAWN { get; private set; }
	public static string MAP_RESPAWN_GLASS { get; private set; }
	public static string MAP_RESPAWN_GLASS_HARD { get; private set; }
	
	public static string MAP_NET { get; private set; }
	public static string MAP_NET_GLASS { get; private set; }
	public static string MAP_NET_GLASS_HARD { get; private set; }
	
	public static string TELEPORT_Z_IN { get; private set; }
	public static string TELEPORT_Y_IN { get; private set; }
	public static string TELEPORT_X_IN { get; private set; }
	public static string TELEPORT_W_IN { get; private set; }
	public static string TELEPORT_V_IN { get; private set; }
	public static string TELEPORT_U_IN { get; private set; }
	public static string TELEPORT_T_IN { get; private set; }
	public static string TELEPORT_S_IN { get; private set; }
	public static string TELEPORT_Q_IN { get; private set; }
	public static string TELEPORT_Z_OUT { get; private set; }
	public static string TELEPORT_Y_OUT { get; private set; }
	public static string TELEPORT_X_OUT { get; private set; }
	public static string TELEPORT_W_OUT { get; private set; }
	public static string TELEPORT_V_OUT { get; private set; }
	public static string TELEPORT_U_OUT { get; private set; }
	public static string TELEPORT_T_OUT { get; private set; }
	public static string TELEPORT_S_OUT { get; private set; }
	public static string TELEPORT_Q_OUT { get; private set; }
	
	public static string MAP_WHOLE_SPAWN { get; private set; }
	public static string MAP_WHOLE_BLOCKING { get; private set; }
	public static string MAP_WHOLE { get; private set; }
	/// <summary>
	/// Unlike its neighbours, this setter is public, so code outside the class can replace the "e"
	/// that NovaConfig assigns.
	/// </summary>
	public static string MAP_EMPTY { get; set; }
	public static string MAP_EMPTY_GLASS { get; private set; }
	public static string MAP_EMPTY_GLASS_HARD { get; private set; }	
	public static string MAP_INGRADIENT_RECIVER { get; private set; }
	public static string MAP_LICORICE { get; private set; }
	public static string MAP_LICORICE_GLASS { get; private set; }
	public static string MAP_LICORICE_GLASS_HARD { get; private set; }
	public static string MAP_BLOCKER_WRAPPER_1 { get; private set; }
	public static string MAP_BLOCKER_WRAPPER_2 { get; private set; }
	public static string MAP_BLOCKER_WRAPPER_3 { get; private set; }
	public static string MAP_BLOCKER_WRAPPER_4 { get; private set; }
	public static string MAP_BLOCKER_WRAPPER_5 { get; private set; }
	public static string MAP_TIMEBOMB { get; private set; }
	
	/// <summary>
	/// Code arrays filled by NovaConfig. Each of these six holds six entries suffixed 1 to 6, so
	/// index 0 has suffix 1; for example, ballArr[2] is "b3".
	/// </summary>
	public static string[] ballArr;
	public static string[] specBallVerticalArr;
	public static string[] specBallHorizontalArr;
	public static string[] specBallWrappedArr;
	public static string[] specBall_T_ComboArr;
	public static string[] specBall_Rainbow;

	public static string[] substrateArr;
	public static string[] specBallCannonBoostHorizontalArr;
	public static string[] specBallCannonBoostVerticalArr;
	public static string[] rootElementArr;
	public static string[] puzzleDropArr;
		
	// NEW CONFIG BOOSTERS
	public static bool    OnMap { get; internal set; }
	public static bool    ShowFirstBoost { get; internal set; }
	public static bool    ShowSecondBoost { get; internal set; }
	public static int     NumberShowFirst { get; internal set; }
	public static int     NumberShowSecond { get; internal set; }
	public static int     SCORES_TIME_BOMB { get; internal set; }

	public static int     SHOW_RATEUS { get; internal set; }
	
	public static string Substrate { get; private set; }
	public static string SpecSubstrate { get; private set; }
	public static string StatickBlocker { get; private set; }
	public static string MoveBlocker { get; private set; }
	public static string StaticRoot { get; private set; }
	public static string MoveRoot { get; private set; }
	
	public static string TargetStaticRoot { get; private set; }
	public static string TargetMoveRoot { get; private set; }
	public static string TargetSubstrate { get; private set; }
	public static string TargetCannonBooster { get; private set; }
	public static string TargetCombo4X { get; private set; }
	
	public static string TargetStaticLocker { get; private set; }
	public static string TargetMoveLocker { get; private set; }
	
	public static string TargetMarker { get; private set; }
	
	public static string[] TargetBalls { get; private set; }
	public static string[] TargetPuzzleDrop { get; private set; }
	
	public static TargetUIConfig TargetUIConfig { get; private set; }

	/// <summary>
	/// Public, so Unity serializes it and shows it in the Inspector. An Inspector edit writes this
	/// field directly and skips the fieldSize setter, so FIELD_SIZE only follows it when the
	/// property is assigned from code.
	/// </summary>
	public int _fieldSize = 9;
	/// <summary>
	/// The setter keeps this instance's value and the shared static FIELD_SIZE in step. FIELD_WIDTH
	/// and FIELD_HEIGHT are not recalculated here.
	/// </summary>
	public int fieldSize
	{
		get
		{
			return _fieldSize;
		}
		set
		{
			_fieldSize = value;
			FIELD_SIZE = value;
		}
	}
	
	/// <summary>
	/// Takes the dimensions from NovaDllData.data.field instead of FIELD_SIZE, so width and height
	/// may differ: a level 8 cells wide and 10 high gives 760 by 950.
	/// </summary>
	public static void InitFieldWidthHeight()
	{
		FIELD_WIDTH = NovaDllData.data.field.Width * CELL_SIZE_X;
		FIELD_HEIGHT = NovaDllData.data.field.Height * CELL_SIZE_Y;
	}
	
	/// <summary>
	/// NovaConfig runs first, then each Inspector reference is copied to its static mirror. Because
	/// the mirrors are static, a second GameConfig whose Awake runs later replaces every value
	/// written by the first.
	/// </summary>
	void Awake()
	{
		NovaConfig();
		
		LEVELS_FILE = levelsFile;
		CELL_GRAPHIC = cellGraphic;
		
		BALL_SIMPlE_GRAPHIC = ballGraphic;
		
		
		BALL_STRIPPED_GRAPHIC = ballStrippedGraphic;
		BALL_T_COMBO = ballTCombo;
		BALL_WRAPPED_GRAPHIC = ballWrappedGraphic;
		BALL_BOMB_GRAPHIC = ballBombGraphic;
		BALL_COCONUT_GRAPHIC = ballCoconutGraphic;
		BLOCKER_MOVER = blockerMove;
		
		BALL_FISH_GRAPHIC = ballFishGraphic;
		TELEPORT_GRAPHIC = teleportGraphic;
		BALL_TIMEBOMB_GRAPHIC = ballTimeBomb;
		BLOCKER_WHOLE_GRAPHIC = blockerWholeGraphic;
		COMBO_GRAPHIC = comboGraphic;
		SCORES_ANIMATION_GRAPHIC = scoresAnimationGraphic;
		GLASS_GRAPHIC = glassGraphic;
		GLASS_SPEC_GRAPHIC_STATIC_ROOT = glassSpecGraphicStaticRoot;
		GLASS_SPEC_GRAPHIC_MOVE_ROOT = glassSpecGraphicMoveRoot;
		CANDY_ANIMATION = candyAnimation;
		BALL_INGRADIENTS_GRAPHIC = ballIngradientsGraphic;
		CANNON_BOOST = cannonBoost;
		BLOCKER_WHOLE_GRAPHIC = blockerWholeGraphic;
		BLOCKER_NET_GRAPHIC = blockerNetGraphic;
		BLOCKER_HARD =blockerHard;		
		BLOCKER_CREAM_GRAPHIC = blockerCreamGraphic;
		BLOCKER_RESPAWN_GRAPHIC = blockerRespawnGraphic;
		// This mirror is filled from blockerStatic, not from a field with a matching name.
		BLOCKER_WRAPPER_GRAPHIC = blockerStatic;
		BOOSTER_ICON_JELLYFISH = boosterIconJellyfish;
		BOOSTER_ICON_EXTRA_MOVES_3 = boosterIconExtraMoves_3;
		BOOSTER_ICON_EXTRA_MOVES = boosterIconExtraMoves;
		BOOSTER_ICON_LOLIPOP = boosterIconLolipop;
		BOOSTER_ICON_COLOR_BOMB = boosterIconColorBomb;
		BOOSTER_ICON_COCONUT = boosterIconCoconut;
		BOOSTER_ICON_FREE_MOVE = boosterIconFreeMove;
		BOOSTER_ICON_EXTRA_TIME = boosterIconExtraTime;
		BOOSTER_ICON_SPECIAL = boosterIconSpecial;
		BOOSTER_ICON_SWEET_TEETH = boosterIconSweetTeeth;
		BOOSTER_ICON_ADD_BOMB_TIME = boosterIconAddBombTime;
		BOOSTER_ICON_JACKPOT = boosterIconJackpot;
		BOOSTER_ICON_L_PLUS_T = boosterIconLplusT;
		BOOSTER_FAN_HORIZONTAL = boosterFanHorizontal;
		BOOSTER_FAN_VERTICAL = boosterFanVertical;
		
		// This mirror is filled from boosterFeetsAnimation.
		BOOSTER_TEETH_ANIM = boosterFeetsAnimation;
		BOOSTER_SWAP_ANIMATION = boosterSwapAnimation;
		BOOSTER_LOLIPOP_ANIMATION = boosterLolipopAnimation;

		SHADOW = shadow;
		STATIC_ROOT_ELEMENT = staticRootElement;
		MOVE_ROOT_ELEMENT = moveRootElement;
		
		TARGET_ITEM = targetItem;
		
		PUZZLE_DROP = puzzleDrop;
		
		MARKER_UI = markerUI;
		MOVE_ROOT_UI = moveRootUI;
		PUZZLE_DROP_UI = puzzleDropUI;
		BOOSTERS_ICON = boostersIcons;
		
		TargetUIConfig = targetsUI;
	}

	/// <summary>
	/// Only assigns literals and builds new arrays, so calling it again resets every value it sets,
	/// including a change made through MAP_EMPTY's public setter. Code that kept a reference to an
	/// earlier array still holds the old instance.
	/// </summary>
	static void NovaConfig()
	{
		// Nova Handling Map:
		MAP_GLASS = "1";
		MAP_GLASS_HARD = "2";
		
		MAP_CREAM = "3";
		MAP_CREAM_GLASS = "4";
		MAP_CREAM_GLASS_HARD = "5";
		
		MAP_RESPAWN = "6";
		MAP_RESPAWN_GLASS = "7";
		MAP_RESPAWN_GLASS_HARD = "8";
		
		MAP_NET = "9";
		MAP_NET_GLASS = "a";
		MAP_NET_GLASS_HARD = "??";
		
		TELEPORT_Z_IN = "Z";
		TELEPORT_Y_IN = "Y";
		TELEPORT_X_IN = "X";
		TELEPORT_W_IN = "W";
		TELEPORT_V_IN = "V";
		TELEPORT_U_IN = "U";
		TELEPORT_T_IN = "T";
		TELEPORT_S_IN = "G";
		TELEPORT_Q_IN = "Q";
		TELEPORT_Z_OUT = "z";
		TELEPORT_Y_OUT = "y";
		TELEPORT_X_OUT = "x";
		TELEPORT_W_OUT = "w";
		TELEPORT_V_OUT = "v";
		TELEPORT_U_OUT = "u";
		TELEPORT_T_OUT = "t";
		TELEPORT_S_OUT = "g";
		TELEPORT_Q_OUT = "q";
		
		MAP_WHOLE_SPAWN = "S";
		MAP_WHOLE_BLOCKING = "H";
		MAP_WHOLE = "I";
		MAP_EMPTY = "e";

		MAP_INGRADIENT_RECIVER = "r";
		MAP_LICORICE = "k"; // wrap
		MAP_BLOCKER_WRAPPER_1 = "K";
		MAP_BLOCKER_WRAPPER_2 = "L";
		MAP_BLOCKER_WRAPPER_3 = "M";
		MAP_BLOCKER_WRAPPER_4 = "N";
		MAP_BLOCKER_WRAPPER_5 = "O";

		MAP_TIMEBOMB = "B";
		
		// --------------------------
		
		Substrate = "ss";
		SpecSubstrate = "sp";
		
		StaticRoot = "sr";
		MoveRoot = "srm";
		
		StatickBlocker = "sb";
		MoveBlocker = "ml";
		
		ballArr = new string[]{"b1", "b2", "b3", "b4", "b5", "b6"};
		specBallVerticalArr = new string[]{"v1", "v2", "v3", "v4", "v5", "v6"};
		specBallHorizontalArr = new string[]{"h1", "h2", "h3", "h4", "h5", "h6"};
		specBallWrappedArr = new string[]{"w1", "w2", "w3", "w4", "w5", "w6"};
		specBall_T_ComboArr = new string[]{"mt1", "mt2", "mt3", "mt4", "mt5", "mt6"};
		specBall_Rainbow = new string[]{"m1", "m2", "m3", "m4", "m5", "m6"};

		// Built from Substrate and SpecSubstrate, so those two must be assigned above this line;
		// if this line moved earlier, the array would hold their previous values, which are null
		// on the first call.
		substrateArr = new string[]{Substrate, SpecSubstrate};
		specBallCannonBoostVerticalArr = new string[]{"cv1", "cv2", "cv3", "cv4", "cv5", "cv6"};
		specBallCannonBoostHorizontalArr = new string[]{"ch1", "ch2", "ch3", "ch4", "ch5", "ch6"};
		
		// The same ordering rule applies: this array holds "sr" and "srm" only because StaticRoot
		// and MoveRoot are set first.
		rootElementArr = new string[]{StaticRoot, MoveRoot};
		
		// Eight entries, Pd1 to Pd8, unlike the six-entry ball arrays. puzzleDropArr[i] and
		// TargetPuzzleDrop[i] carry the same number.
		puzzleDropArr = new string[]{"Pd1", "Pd2", "Pd3", "Pd4", "Pd5", "Pd6", "Pd7", "Pd8"};
		
		// -----------------------------------------
		// TARGETS
		
		TargetBalls = ballArr;
		TargetCannonBooster = "tcb";
		TargetCombo4X = "ts";
		
		TargetSubstrate = "g";
		TargetStaticLocker = "tc";
		TargetMoveLocker = "tl";
		TargetStaticRoot = "tsr";
		TargetMoveRoot = "tsrm";
		TargetMarker = "tmb";
		
		// TargetBalls, assigned above, is the same array instance as ballArr, so a change to one
		// element shows through both. TargetPuzzleDrop is its own array.
		TargetPuzzleDrop = new string[]{"tpd1", "tpd2", "tpd3", "tpd4", "tpd5", "tpd6", "tpd7", "tpd8"};
		
		// ----------------------
		// CONFIG_BOOSTERS: 
		SHOW_RATEUS = 13;
		NumberShowFirst = 10;		// Type_One Wait moves for booster
		NumberShowSecond = 5; 	// Type_Two Wait moves for booster
		ShowFirstBoost = true;	// Type_One show boosters on the level start
		ShowSecondBoost = true;	// Type_Two show boosters on the level start
		OnMap = false;			// If Type_One spent _ means that next level only for Type_Two and vice
	}
	
	/// <summary>
	/// Multiplies a row position by the cell height: y = 3 gives 285. Fractional rows also work, so
	/// y = 2.5 gives 237.5.
	/// </summary>
	public static float Get_Y_Height(float y)
	{
		return CELL_SIZE_Y * y;
	}
	
	/// <summary>
	/// The first term uses float division and the second integer division. With FIELD_SIZE 9 and
	/// CELL_SIZE_Y 95, this is 855 / 2f = 427.5 plus 95 / 2 = 47, giving 474.5 rather than 475.
	/// </summary>
	public static float Get_Shiffling_Y()
	{
		return FIELD_SIZE * CELL_SIZE_Y / 2f + CELL_SIZE_Y / 2;
	}
}
