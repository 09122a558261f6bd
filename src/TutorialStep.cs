using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A step of the tutorial: its hint, the cells it highlights and the pair of balls the player may
/// swap. A tap step is done by a tap; otherwise the player's move ends the tutorial.
/// </summary>
public class TutorialStep : MonoBehaviour
{
    public bool tapStep;
    public List<Vector2> allowedSwitch;
    public Text tf_hint;
    List<Vector2> cells;
    UnityAction skip;

    public void Initialize(List<Vector2> cells, List<Vector2> allowed, bool tapStep)
    {
        this.cells = cells;
        allowedSwitch = allowed;
        this.tapStep = tapStep;
    }

    public void StartStep(int step, int subStep)
    {
        gameObject.SetActive(true);
        tf_hint.text = Localization.t("tutorial" + (step + 1) + "_" + (subStep + 1));
        Tutorial.HighlightCells(cells);
        Globals.field.allowedSwitches = allowedSwitch.Select(place => Cell.GetBall(place)).ToList();
        Globals.tutorialTapStep = tapStep;
        GameEvents.OnUserMoveFinished += OnMoveFinished;
    }

    public void SetSkip(UnityAction skip)
    {
        this.skip = skip;
    }

    public void Done()
    {
        Tutorial.Instance.SetNextStep();
    }

    void OnMoveFinished()
    {
        skip();
    }

    public void DestroyObject()
    {
        GameEvents.OnUserMoveFinished -= OnMoveFinished;
        Destroy(gameObject);
    }
}
