using UnityEngine;

/// <summary>
/// A glass on a cell, which the match engine breaks.
/// </summary>
public class Glass : MonoBehaviour
{
}
