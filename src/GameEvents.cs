/*
 * Defines callback signatures and a set of static delegate fields that act as a global message hub
 * for gameplay, UI and settings changes. Each public field is a plain delegate field, not an
 * event. Any code can add handlers with +=, invoke the field directly, or replace every handler
 * with =. Initialize gives most fields an empty handler, so invoking them with no real subscriber
 * does not throw. Initialize must therefore run before code such as the Globals.state and
 * Level.moves setters raises them.
 */
using UnityEngine;

class GameEvents
{
    /// <summary>
    /// GameEvent has the same signature as System.Action, but the two are distinct types and cannot
    /// be assigned to each other without a conversion.
    /// </summary>
    public delegate void GameEvent();
    public delegate void BallEventType(Ball sender);
	public delegate void GlassEventType(Glass sender);
	public delegate void BlockerEventType(Blocker sender);
    public delegate void BallSwapEventType(Ball selected, Ball target);
    public delegate void TaskEventType(Task sender);


    /// <summary>
    /// The initializer reads the private event's backing delegate, which is null at that point, so
    /// the public field starts as null. Nothing shown subscribes to or raises the private event
    /// itself.
    /// </summary>
    public static System.Action OnFirstConnect = _OnFirstConnect;
    static event System.Action _OnFirstConnect;

    // Play animation before level start
    public static System.Action OnLevelStartAniamtionEnd = _OnLevelStartAniamtionEnd;
    static event System.Action _OnLevelStartAniamtionEnd;

    public static System.Action OnSoundSettingsChanged = _OnSoundSettingsChanged;
    static event System.Action _OnSoundSettingsChanged;

    public static System.Action OnScreenSizeChanged = _OnScreenSizeChanged;
    static event System.Action _OnScreenSizeChanged;

    public static GameEvent OnDailyBonusClaimed = _OnDailyBonusClaimed;
    static event GameEvent _OnDailyBonusClaimed;

    public static BallEventType OnIngradientsUpdated = _OnIngradientsUpdated;
    static event BallEventType _OnIngradientsUpdated;

    /// <summary>
    /// These fields get no empty handler in Initialize: OnBallSwapped, OnBallRemoved,
    /// OnFinishBallsSwap, OnMoveEnd, OnUserMoveFinished, OnTaskDone and OnLocanizationChanged. They
    /// stay null until something subscribes, and invoking a null delegate throws
    /// NullReferenceException.
    /// </summary>
    public static BallEventType OnBallSwapped = _OnBallSwapped;
    static event BallEventType _OnBallSwapped;

    public static BallEventType OnBallRemoved = _OnBallRemoved;
    static event BallEventType _OnBallRemoved;

    public static BallEventType OnBallBlowed = _OnBallBlowed;
    static event BallEventType _OnBallBlowed;

    public static GameEvent OnFinishBallsSwap = _OnFinishBallsSwap;
    static event GameEvent _OnFinishBallsSwap;

    // Current state
    public static GameEvent OnStateChange = _OnStateChange;
    static event GameEvent _OnStateChange;

    public static GameEvent OnLivesUpdated = _OnLivesUpdated;
    static event GameEvent _OnLivesUpdated;

    // Called at the end of move
    public static GameEvent OnMoveEnd = _OnMoveEnd;
    static event GameEvent _OnMoveEnd;

    // Called at the end of move(after falldown and moves decrease)
    public static GameEvent OnMoveEndAfterUserMove = _OnMoveEndAfterUserMove;
    static event GameEvent _OnMoveEndAfterUserMove;

    // Mobes count changed
    public static GameEvent OnMovesChanged = _OnMovesChanged;
    static event GameEvent _OnMovesChanged;

    // Called when field init completed
    public static GameEvent OnFieldInitialized = _OnFieldInitialized;
    static event GameEvent _OnFieldInitialized;

    // Called when all balls felldown
    public static GameEvent OnAllBallsFelldown = _OnAllBallsFelldown;
    static event GameEvent _OnAllBallsFelldown;

    public static GameEvent OnScoresChange = _OnScoresChange;
    static event GameEvent _OnScoresChange;

    public static GameEvent OnGameInitialized = _OnGameInitialized;
    static event GameEvent _OnGameInitialized;

    // Raised when use do move and all events ended
    public static GameEvent OnUserMoveFinished = _OnUserMoveFinished;
    static event GameEvent _OnUserMoveFinished;

    public static TaskEventType OnTaskDone = _OnTaskDone;
    static event TaskEventType _OnTaskDone;

    public static GameEvent OnLocanizationChanged = _OnLocanizationChanged;
    static event GameEvent _OnLocanizationChanged;

    public static GameEvent OnCandyBlowed = _OnCandyBlowed;
    static event GameEvent _OnCandyBlowed;

    public static GameEvent OnUsedAddMoves = _OnUsedAddMoves;
    static event GameEvent _OnUsedAddMoves;

    public static GameEvent AddTimeBombMovies = _AddTimeBombMovies;
    static event GameEvent _AddTimeBombMovies;

    public static GameEvent OnMovesAnimationEnd = _OnMovesAnimationEnd;
    static event GameEvent _OnMovesAnimationEnd;

    public static GameEvent OnAddMovesAnimationPlay = _OnAddMovesAnimationPlay;
    static event GameEvent _OnAddMovesAnimationPlay;

    public static GameEvent EndGameDialogClosed = _EndGameDialogClosed;
    static event GameEvent _EndGameDialogClosed;

    #region BallSwapEvents
    public static BallEventType OnBallCreated = _OnBallCreated;
    static event BallEventType _OnBallCreated;

    public static BallEventType OnBallSelected = _OnBallSelected;
    static event BallEventType _OnBallSelected;

    public static GlassEventType OnGlassSelected = _OnGlassSelected;
    static event GlassEventType _OnGlassSelected;

    public static BlockerEventType OnBlockerSelected = _OnBlockerSelected;
    static event BlockerEventType _OnBlockerSelected;

    public static BallSwapEventType OnBallSwapStart = _OnBallSwapStart;
    static event BallSwapEventType _OnBallSwapStart;

    public static BallSwapEventType OnBallSwapEnd = _OnBallSwapEnd;
    static event BallSwapEventType _OnBallSwapEnd;

    public static BallEventType OnBoosterBombUsed = _OnBoosterBombUsed;
    static event BallEventType _OnBoosterBombUsed; 
    #endregion

    /// <summary>
    /// Appends a no-op lambda to each listed field so that a direct invoke always has at least one
    /// target. It never removes existing subscribers. Each extra call appends one more no-op, which
    /// is harmless but grows the invocation list. Assigning a field with = afterwards discards the
    /// placeholder along with every other handler.
    /// </summary>
    public static void Initialize()
    {
        GameEvents.OnFirstConnect += () =>
        {
        };

        OnStateChange += () =>
        {
        };

        OnFieldInitialized += () =>
        {
        };

        OnScoresChange += () =>
        {
        };

        OnGameInitialized += () =>
        {
        };

        OnMovesChanged += () =>
        {
        };

        OnCandyBlowed += () =>
        {
        };

        OnUsedAddMoves += () =>
        {
        };

        AddTimeBombMovies += () =>
        {
        };

        GameEvents.OnMoveEndAfterUserMove += () =>
        {
        };

        GameEvents.OnMovesAnimationEnd += () =>
        {
        };

        GameEvents.OnAddMovesAnimationPlay += () =>
        {
        };

        GameEvents.OnAllBallsFelldown += () =>
        {
        };

        GameEvents.OnDailyBonusClaimed += () =>
        {
        };

        GameEvents.OnLivesUpdated += () =>
        {
        };
        
        GameEvents.OnScreenSizeChanged += () =>
        {
        };
        
        GameEvents.OnSoundSettingsChanged += () =>
        {
        };

        GameEvents.EndGameDialogClosed += () =>
        {
        };

        GameEvents.OnLevelStartAniamtionEnd += () =>
        {
        };

        // The typed placeholders ignore their sender arguments and exist only to make the fields
        // non-null.
        GameEvents.OnBallCreated += (Ball sender) =>
        {
        };


        OnBallSelected += (Ball sender) =>
        {
        };

        GameEvents.OnIngradientsUpdated += (Ball sender) =>
        {
        };

        OnBallBlowed += (Ball selected) =>
        {
        };

        OnBoosterBombUsed += (Ball sender) =>
        {
        };

        OnGlassSelected += (Glass sender) =>
        {
        };

        OnBlockerSelected += (Blocker sender) =>
        {
        };

        OnBallSwapStart += (Ball selected, Ball target) =>
        {
        };

        OnBallSwapEnd += (Ball selected, Ball target) =>
        {
        };
    }
}
