// Stand-in for UnityEngine's AudioListener: only its enabled state (from Behaviour).
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
