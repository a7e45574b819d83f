// Stand-in for the FPS kit's weapon and input controllers (not the kit): the player's gun holds its rounds; the controllers are switched on and off.
using UnityEngine;

public class Gun : MonoBehaviour
{
    public int AmmoIn;

    public void AddBullets(int bullets)
    {
        AmmoIn += bullets;
    }
}

public class FPSInputController : MonoBehaviour { }

public class FPSInputControllerMobile : MonoBehaviour { }
