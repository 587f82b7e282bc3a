// Stand-in for the weapon-trail effect (XftWeapon.XWeaponTrail): a behaviour with nothing to draw.
namespace XftWeapon
{
    public class XWeaponTrail : UnityEngine.MonoBehaviour { }
}
