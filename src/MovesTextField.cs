/*
 * Plays the add-moves animation on this text's Animator when GameEvents.OnAddMovesAnimationPlay
 * fires, and has hooks that add a move and announce the animation's end.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovesTextField : MonoBehaviour {

    public Text textField;
    public Animator animator;

	void Start () {
	    textField = GetComponent<Text>();
        animator = GetComponent<Animator>();
        GameEvents.OnAddMovesAnimationPlay += OnAddMovesAnimationPlayHandler;
	}

    void OnDestroy()
    {
        GameEvents.OnAddMovesAnimationPlay -= OnAddMovesAnimationPlayHandler;
    }

    void Update () {
	
	}

    public void OnAnimationPike()
    {
        // Each call adds exactly one move.
        Level.moves ++;
    }

    public void OnAnimationEnd()
    {
        GameEvents.OnMovesAnimationEnd.Invoke();
    }

    private void OnAddMovesAnimationPlayHandler()
    {
        animator.SetTrigger("playAnimation");
    }
}
