// Part of the plain stand-in for the Unity engine: the UI components and pointer events (no drawing).
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// Always null in this stub; Unity gives the current EventSystem.
        /// </summary>
        public static EventSystem current { get; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { } // nothing is drawn
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public abstract class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }
}
