// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems), with only
// the members that the scripts in src/ call. The host hands pointer events to the handlers.
namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
