using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Small helpers to lay out scene objects: a named object under a parent, UI texts, images and buttons,
    /// placeholder sprites, item pages.
    /// </summary>
    public static class Build
    {
        public static GameObject Go(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Go(name, parent, active).AddComponent<T>();
        }

        public static GameObject Ui(string name, Transform parent = null, bool active = true)
        {
            var go = Go(name, parent, active);
            go.AddComponent<RectTransform>();
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "", bool active = true)
        {
            var t = Ui(name, parent, active).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent, bool active = true)
        {
            return Ui(name, parent, active).AddComponent<Image>();
        }

        public static Button Button(string name, Transform parent, bool active = true)
        {
            var go = Ui(name, parent, active);
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }

        /// <summary>An inactive image: a hint hand, a popup, a badge until the scripts show it.</summary>
        public static GameObject Hidden(string name, Transform parent)
        {
            return Image(name, parent, false).gameObject;
        }

        /// <summary>An inactive image with its text: a banner or title until the scripts show it.</summary>
        public static GameObject Label(string name, Transform parent, string text)
        {
            var go = Hidden(name, parent);
            Text("Text", go.transform, text);
            return go;
        }

        /// <summary>A named placeholder sprite (the art is not here; `look` shows the name).</summary>
        public static Sprite Sprite(string name)
        {
            return Resources.Load<Sprite>("Canvas/" + name);
        }

        /// <summary>A page prefab of an item list: the slots its item buttons are put in.</summary>
        public static GameObject Page(int slots)
        {
            var page = Ui("Page");
            for (int i = 0; i < slots; i++) Ui("Slot" + i, page.transform);
            Engine.MakePrefab(page);
            return page;
        }

        public static AnimationEvent Ev(float time, string function)
        {
            return new AnimationEvent { time = time, functionName = function };
        }
    }
}
