using UnityEngine;

/// <summary>
/// Marks a missile by its owner. DirectionIndicator removes the player's BikeMissile objects.
/// </summary>
public class MissileBehaviour : MonoBehaviour
{
    public enum MissileType
    {
        BikeMissile
    }
    public MissileType _missileType;
}
