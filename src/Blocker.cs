using UnityEngine;

/// <summary>
/// A blocker on a cell, which the match engine clears.
/// </summary>
public class Blocker : MonoBehaviour
{
}
