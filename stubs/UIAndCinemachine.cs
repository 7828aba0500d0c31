// Stand-in for Unity's UI text and Cinemachine's virtual camera; with no renderer, they hold values.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Transform Follow;
    }
}
