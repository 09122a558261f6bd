/*
 * Holds process-wide game state in static fields and properties shared by gameplay code. Assigning
 * state raises GameEvents.OnStateChange. inputBlocked is computed on each read from the current
 * game state.
 */
using UnityEngine;

public class Globals
{
    #region State
    private static GameState _state = GameState.IDLE; 
    public static GameState state
    {
        get
        {
            return _state; 
        }
        set
        {
            // Raises the event on every assignment, even when the value does not change. It throws
            // if GameEvents.Initialize has not yet given OnStateChange a handler.
            _state = value;
            GameEvents.OnStateChange();
        }
    }

    private static bool _inputBlocked = false;
    public static bool inputBlocked
    {
        get
        {
            // && binds tighter than ||, so the dialog clause reads as (a dialog is shown and the
            // first is not Tutorial) || tutorialTapStep. Moves 0 with time 5 does not block on its
            // own. LevelStartAnimation.Instance must exist, or the read throws.
            if (state != GameState.IDLE || endGameInitialized || gameEndingStarted || (Level.moves <= 0 && Level.time <= 0) || BallCoconut.animationPlaying || LevelStartAnimation.Instance.animationPlaying || (DialogManager.showList.Count > 0 && DialogManager.showList[0] != Tutorial.Instance || tutorialTapStep))
            {
                return true;
            }

            return false;
        }
        set
        {
            _inputBlocked = value;
        }
    }
    #endregion

    public static MTRandom rand = new MTRandom(12345);

    private static Field _field;
    public static Field field
    {
        get
        {
            return _field;
        }
        set
        {
            _field = value;
        }
    }

    public static bool tutorialTapStep = false;
    public static int activeBallsCount = 0;

    public static int EndLevel = 1;
    public static bool ShowAnimation = true;
    public static bool endGameInitialized = false;
    public static bool gameEndingStarted = false;
    public static bool initialized = false;
    public static bool isUserMove = false;
    public static bool bombBlowing;
    public static bool gameStarted = false;
    public static GameType gameType;
}
