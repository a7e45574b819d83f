// Stand-in for the tweening kit, the Heyzap SDK and Unity Ads (not them): the scripts only name their namespaces in using lines.
namespace DG.Tweening { }
namespace Heyzap { }
namespace UnityEngine.Advertisements { }
