using UnityEngine;

/// <summary>
/// A ball on the field: its colour and kind.
/// </summary>
public class Ball : MonoBehaviour
{
    public enum Type
    {
        SIMPLE,
        STRIPPED,
        WRAPPED
    }

    public int color;
    public Type type = Type.SIMPLE;
    public RuntimeAnimatorController blowAnimation;

    public Ball ChangeColor(int color)
    {
        this.color = color;
        return this;
    }

    public Ball ChangeType(Type type)
    {
        this.type = type;
        return this;
    }
}
