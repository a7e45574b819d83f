// Stand-in for the bike kit's BikeControl and BikeCamera, and the spline kit's SWS.splineMove (not the kits): only the state the scripts set.
using UnityEngine;

public class BikeControl : MonoBehaviour
{
    public bool brake;
}

public class BikeCamera : MonoBehaviour
{
    public float distance;
}

namespace SWS
{
    public class splineMove : MonoBehaviour { }
}
