using UnityEngine;

/// <summary>
/// Marks the name label that floats above a player.
/// </summary>
public class PlayerName : MonoBehaviour
{
}
