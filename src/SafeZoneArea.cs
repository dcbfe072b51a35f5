using UnityEngine;

/// <summary>
/// The area an Edge belongs to; Edge.SafeZone holds it until RemoveFromSafezone.
/// </summary>
public class SafeZoneArea : MonoBehaviour
{
}
