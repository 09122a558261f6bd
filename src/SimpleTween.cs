/*
 * Animates anchoredPosition linearly from where the target stands when TweenTo is called,
 * advancing by frame time until it arrives.
 */
using System;
using UnityEngine;

/// <summary>
/// Moves a RectTransform to a point over a duration, then calls back.
/// </summary>
public class SimpleTween : MonoBehaviour
{
    RectTransform target;
    Vector2 from;
    Vector2 to;
    float duration;
    float elapsed;
    Action onDone;

    public static SimpleTween TweenTo(RectTransform target, Vector2 to, float duration, Action onDone)
    {
        SimpleTween tween = new GameObject("SimpleTween").AddComponent<SimpleTween>();
        tween.target = target;
        tween.from = target.anchoredPosition;
        tween.to = to;
        tween.duration = duration;
        tween.onDone = onDone;
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        // Clamping puts the last frame exactly on the end point; with duration 0.5 and 0.25
        // elapsed, part is 0.5, halfway.
        float part = Mathf.Clamp01(elapsed / duration);
        target.anchoredPosition = from + (to - from) * part;
        if (part >= 1)
        {
            Destroy(gameObject);
            onDone();
        }
    }
}
