// Stand-in for UI Extensions' TextPic: a Text whose <a href=name> links report clicks by name.
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text, IPointerClickHandler
    {
        public UnityEvent<string> onHrefClick = new UnityEvent<string>();

        /// <summary>Nothing is laid out here, so a click lands on the text's first link.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            Match link = Regex.Match(text ?? "", @"<a href=([^>\n\s]+)>");
            if (link.Success) onHrefClick.Invoke(link.Groups[1].Value);
        }
    }
}
