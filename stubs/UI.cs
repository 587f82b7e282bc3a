// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems), TextMesh Pro's label (TMPro)
// and the audio mixer type (UnityEngine.Audio): each keeps what was set; nothing is drawn.
// Not the code of Unity or TextMesh Pro.
namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Text : MonoBehaviour
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    /// <summary>A control that looks hovered while the pointer is over it.</summary>
    public class Selectable : MonoBehaviour, IPointerEnterHandler
    {
        public bool isPointerInside;
        public virtual void OnPointerEnter(PointerEventData eventData) => isPointerInside = true;
        public virtual void OnPointerExit(PointerEventData eventData) => isPointerInside = false;
    }
}

namespace UnityEngine.EventSystems
{
    using System.Linq;

    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => FindObjectOfType<EventSystem>();

        public bool alreadySelecting { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>Sends OnDeselect to what was selected before.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (alreadySelecting || selected == currentSelectedGameObject)
                return;
            alreadySelecting = true;
            if (currentSelectedGameObject)
                foreach (IDeselectHandler h in currentSelectedGameObject.components.OfType<IDeselectHandler>().ToList())
                    h.OnDeselect(new BaseEventData());
            currentSelectedGameObject = selected;
            alreadySelecting = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
    }
}
