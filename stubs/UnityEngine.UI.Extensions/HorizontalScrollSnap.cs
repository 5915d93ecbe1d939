// Stand-in for UI Extensions' HorizontalScrollSnap: the pages (children of its content) side by side.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        /// <summary>The object holding the pages (the scroll view's content).</summary>
        public Transform content;
        const float PageWidth = 1080f;

        /// <summary>Lays the pages out one page width apart, the first at the origin.</summary>
        public void StartScroll()
        {
            for (int i = 0; i < content.childCount; i++)
            {
                content.GetChild(i).localPosition = new Vector3(i * PageWidth, 0, 0);
            }
        }

        /// <summary>Detaches every page from the content and hands them back.</summary>
        public void RemoveAllChildren(out GameObject[] ChildrenRemoved)
        {
            ChildrenRemoved = new GameObject[content.childCount];
            for (int i = 0; i < ChildrenRemoved.Length; i++)
            {
                ChildrenRemoved[i] = content.GetChild(0).gameObject;
                ChildrenRemoved[i].transform.SetParent(null);
            }
        }
    }
}
