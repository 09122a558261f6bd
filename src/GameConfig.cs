/*
 * Holds game-wide settings: tuning numbers, a table of single-character string codes, and scene
 * asset references for the board, balls, boosters and animations. Asset references are set on the
 * component in the Unity Inspector, and Awake copies each one into a matching static field. Other
 * classes can then read GameConfig.X without holding a reference to the component. Those statics
 * stay null until Awake has run. Being static, they outlive scene loads, and any later GameConfig
 * instance's Awake overwrites them.
 */
using UnityEngine;
using System;

public class GameConfig : MonoBehaviour
{
    /// <summary>
    /// Unlike the const codes below, this is a mutable static, so code can change it at runtime.
    /// </summary>
    public static int LIFE_RESTORE_TIME = 1800;
    
    #region Constants
    
    /// <summary>
    /// Every code in this region is a different single-character string.
    /// </summary>
    public const string MAP_GLASS = "1";
    public const string MAP_GLASS_HARD = "2";

    public const string MAP_CREAM = "3";
    public const string MAP_CREAM_GLASS = "4";
    public const string MAP_CREAM_GLASS_HARD = "5";
    
    public const string MAP_RESPAWN = "6";
    public const string MAP_RESPAWN_GLASS = "7";
    public const string MAP_RESPAWN_GLASS_HARD = "8";
    
    public const string MAP_NET = "9";
    public const string MAP_NET_GLASS = "a";
    public const string MAP_NET_GLASS_HARD = "b";

    /// <summary>
    /// Each *_IN code is an uppercase letter, and its *_OUT partner is the same letter in
    /// lowercase. The S pair uses G and g.
    /// </summary>
    public const string TELEPORT_Z_IN = "Z";
    public const string TELEPORT_Y_IN = "Y";
    public const string TELEPORT_X_IN = "X";
    public const string TELEPORT_W_IN = "W";
    public const string TELEPORT_V_IN = "V";
    public const string TELEPORT_U_IN = "U";
    public const string TELEPORT_T_IN = "T";
    public const string TELEPORT_S_IN = "G";
    public const string TELEPORT_Q_IN = "Q";

    public const string TELEPORT_Z_OUT = "z";
    public const string TELEPORT_Y_OUT = "y";
    public const string TELEPORT_X_OUT = "x";
    public const string TELEPORT_W_OUT = "w";
    public const string TELEPORT_V_OUT = "v";
    public const string TELEPORT_U_OUT = "u";
    public const string TELEPORT_T_OUT = "t";
    public const string TELEPORT_S_OUT = "g";
    public const string TELEPORT_Q_OUT = "q";

    public const string MAP_WHOLE_SPAWN = "S";
    public const string MAP_WHOLE_BLOCKING = "H";
    public const string MAP_WHOLE = "I";
    
    public const string MAP_EMPTY = "e";
    public const string MAP_EMPTY_GLASS = "d";
    public const string MAP_EMPTY_GLASS_HARD = "f";
    public const string MAP_INGRADIENT_RECIVER = "r";

    public const string MAP_LICORICE = "k";
    public const string MAP_LICORICE_GLASS = "l";
    public const string MAP_LICORICE_GLASS_HARD = "m";

    public const string MAP_BLOCKER_WRAPPER_1 = "K";
    public const string MAP_BLOCKER_WRAPPER_2 = "L";
    public const string MAP_BLOCKER_WRAPPER_3 = "M";
    public const string MAP_BLOCKER_WRAPPER_4 = "N";
    public const string MAP_BLOCKER_WRAPPER_5 = "O";

    public const string MAP_TIMEBOMB = "B";
    
    /// <summary>
    /// Copied to LEVELS_FILE in Awake; it is not read directly by the shown code.
    /// </summary>
    public TextAsset levelsFile;

    public static TextAsset LEVELS_FILE;
    
    //Shadow
    public static GameObject SHADOW;
    /// <summary>
    /// Source for SHADOW, assigned in Awake.
    /// </summary>
    public GameObject shadow;
    
    //Booster animations
    public static RuntimeAnimatorController BOOSTER_TEETH_ANIM;
    /// <summary>
    /// Awake copies this into BOOSTER_TEETH_ANIM, not into a field named after it.
    /// </summary>
    public RuntimeAnimatorController boosterFeetsAnimation;

    public static RuntimeAnimatorController BOOSTER_SWAP_ANIMATION;
    public RuntimeAnimatorController boosterSwapAnimation;
    
    public static RuntimeAnimatorController BOOSTER_LOLIPOP_ANIMATION;
    public RuntimeAnimatorController boosterLolipopAnimation;

    
    //Balls
    public GameObject ballCoconutGraphic;
    public GameObject ballStrippedGraphic;
    public GameObject ballWrappedGraphic;
    public GameObject ballBombGraphic;
    public GameObject ballFishGraphic;
    public GameObject ballTimeBomb;
    
    //Other graphic
    public GameObject ballGraphic;
    public GameObject cellGraphic;
    public GameObject blockerWholeGraphic;
    public GameObject teleportGraphic;
    public GameObject glassGraphic;
    public GameObject blockerNetGraphic;
    public GameObject blockerCreamGraphic;
    public GameObject blockerHard;
    /// <summary>
    /// Awake copies this into BLOCKER_MOVER.
    /// </summary>
    public GameObject blockerMove;
    public GameObject blockerRespawnGraphic;
    public GameObject candyAnimation;
    public GameObject comboGraphic;
    public GameObject scoresAnimationGraphic;
    public GameObject ballIngradientsGraphic;
    
    //Booster icons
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

    //Init graphic
    public static GameObject CELL_GRAPHIC;
    public static GameObject BALL_SIMPlE_GRAPHIC;
    public static GameObject BALL_STRIPPED_GRAPHIC;
    public static GameObject BALL_WRAPPED_GRAPHIC;
    public static GameObject BALL_FISH_GRAPHIC;
    public static GameObject BALL_COCONUT_GRAPHIC;
    public static GameObject BALL_BOMB_GRAPHIC;
    public static GameObject BALL_INGRADIENTS_GRAPHIC;
    /// <summary>
    /// Awake assigns nothing to this field, to BLOCKER_WRAPPER_GRAPHIC or to SELECTION_GRAPHIC, so
    /// they stay null unless other code sets them.
    /// </summary>
    public static GameObject BALL_LICORICE_GRAPHIC;
    public static GameObject BALL_TIMEBOMB_GRAPHIC;
    public static GameObject CANDY_ANIMATION;
    public static GameObject SCORES_ANIMATION_GRAPHIC;
    public static GameObject COMBO_GRAPHIC;
    public static GameObject GLASS_GRAPHIC;
    public static GameObject BLOCKER_WHOLE_GRAPHIC;
    public static GameObject BLOCKER_MOVER;
    public static GameObject BLOCKER_NET_GRAPHIC;
    public static GameObject BLOCKER_HARD;
    public static GameObject BLOCKER_CREAM_GRAPHIC;
    public static GameObject BLOCKER_RESPAWN_GRAPHIC;
    public static GameObject BLOCKER_WRAPPER_GRAPHIC;
    public static GameObject SELECTION_GRAPHIC;
    public static GameObject TELEPORT_GRAPHIC;
    
    //Blow animations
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

    /// <summary>
    /// Each booster icon static is filled in Awake from the boosterIcon field of the matching name.
    /// </summary>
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

    /// <summary>
    /// Starts at 9 and is also overwritten whenever the fieldSize property is assigned.
    /// </summary>
    public static int FIELD_SIZE = 9;
    public static int LEVELS_COUNT = 125;
    public static int CELL_SIZE_X = 95;
    public static int CELL_SIZE_Y = 84;

    /// <summary>
    /// Computed once, when the class's statics are first initialized: 9 * 95 = 855 and 9 * 84 =
    /// 756. Changing FIELD_SIZE or the cell sizes later does not recompute these two values.
    /// </summary>
    public static int FIELD_WIDTH = FIELD_SIZE * CELL_SIZE_X;
    public static int FIELD_HEIGHT = FIELD_SIZE * CELL_SIZE_Y;


    public static int BALLS_COUNT = 6;
    public static int COLORS_COUNT = 6;
    public static int BALL_MAX_SPEED = 800;
    public static int BALL_ACCELEARATION = 160;
    public static int SCORES_COUNT_FOR_BALL = 60;
    public static int SCORES_TIME_BOMB = 3000;
    public static int CostProgressivMove = 18;

    public static int NumberShowFirst = 10;
    public static int NumberShowSecond = 5;
    public static Boolean ShowFirstBoost = true;
    public static Boolean ShowSecondBoost = true;
    public static int SHOW_CHARTBOOST_LEVEL = 8;

    #endregion

    /// <summary>
    /// Unity serializes this public field. Edits in the Inspector write it directly and bypass the
    /// fieldSize setter, so they do not reach the static FIELD_SIZE.
    /// </summary>
    public int _fieldSize = 9;
    public int fieldSize
    {
        get
        {
            return _fieldSize;
        }

        // Keeps the instance value and the static FIELD_SIZE equal. FIELD_WIDTH and FIELD_HEIGHT
        // are not updated.
        set
        {
            _fieldSize = value;
            FIELD_SIZE = value;
        }
    }

    /// <summary>
    /// Runs when the component is loaded, before its Start. The assignments are independent of each
    /// other, so their order inside this method does not matter.
    /// </summary>
    void Awake()
    {
        LEVELS_FILE = levelsFile;
        
        CELL_GRAPHIC = cellGraphic;
        BALL_SIMPlE_GRAPHIC = ballGraphic;
        BALL_STRIPPED_GRAPHIC = ballStrippedGraphic;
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
        CANDY_ANIMATION = candyAnimation;
        BALL_INGRADIENTS_GRAPHIC = ballIngradientsGraphic;
        BLOCKER_WHOLE_GRAPHIC = blockerWholeGraphic;
        BLOCKER_NET_GRAPHIC = blockerNetGraphic;
        BLOCKER_HARD = blockerHard;
        BLOCKER_CREAM_GRAPHIC = blockerCreamGraphic;
        BLOCKER_RESPAWN_GRAPHIC = blockerRespawnGraphic;
        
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
        
        BOOSTER_TEETH_ANIM = boosterFeetsAnimation;
        BOOSTER_SWAP_ANIMATION = boosterSwapAnimation;
        BOOSTER_LOLIPOP_ANIMATION = boosterLolipopAnimation;

        SHADOW = shadow;
    }
}
