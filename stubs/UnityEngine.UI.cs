// Stand-in for Unity's UI (UnityEngine.UI), its pointer events and input module
// (UnityEngine.EventSystems) and its scene loading (UnityEngine.SceneManagement), written from what
// the game's scripts and its start call. It is not the engine: a plain model that lets them run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class GridLayoutGroup : Behaviour
    {
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (Action call in listeners.ToList())
                {
                    call();
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public GameObject pointerDrag;
    }

    // The input module's part in a drag of one object onto another (or onto nothing).
    public static class StandaloneInputModule
    {
        /// <summary>
        /// Unity's StandaloneInputModule is a component that reads the real pointer and finds the
        /// drop target by raycast, skipping objects whose CanvasGroup has blocksRaycasts off; this
        /// method takes the target as given and never looks at CanvasGroup.
        /// </summary>
        public static void Drag(GameObject source, GameObject target)
        {
            GameObject dragged = HandlerOf<IDragHandler>(source);
            if (dragged is null)
            {
                return;
            }
            var eventData = new PointerEventData { pointerDrag = dragged };
            Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(eventData));
            Input.mousePosition = (target ?? source).transform.position;
            Send<IDragHandler>(dragged, h => h.OnDrag(eventData));
            GameObject dropTarget = target is null ? null : HandlerOf<IDropHandler>(target);
            if (dropTarget is not null)
            {
                Send<IDropHandler>(dropTarget, h => h.OnDrop(eventData));
            }
            Send<IEndDragHandler>(dragged, h => h.OnEndDrag(eventData));
        }

        static GameObject HandlerOf<T>(GameObject target)
        {
            for (Transform t = target.transform; t is not null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Any())
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        static List<T> Handlers<T>(GameObject target)
        {
            return target.activeInHierarchy
                ? target.components.Where(c => c is T && (!(c is Behaviour b) || b.enabled)).Cast<T>().ToList()
                : new List<T>();
        }

        static void Send<T>(GameObject target, Action<T> call)
        {
            foreach (T handler in Handlers<T>(target))
            {
                call(handler);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly List<(Scene scene, Action build)> scenes = new List<(Scene, Action)>();
        static Scene active;
        static int pending = -1;

        // The start's part: what the editor's build settings hold.
        public static void Register(string name, int buildIndex, Action build)
        {
            scenes.RemoveAll(s => s.scene.name == name);
            scenes.Add((new Scene { name = name, buildIndex = buildIndex }, build));
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            // A name that is not registered leaves nothing pending, so the call does nothing,
            // whereas Unity logs an error for a scene that is not in the build settings.
            pending = scenes.FindIndex(s => s.scene.name == sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = scenes.FindIndex(s => s.scene.buildIndex == sceneBuildIndex);
        }

        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            (Scene scene, Action build) = scenes[pending];
            pending = -1;
            Object.DestroyAll();
            active = scene;
            Object.building++;
            build();
            Object.building--;
            foreach (GameObject root in GameObject.all.Where(g => g.transform.parent is null).ToList())
            {
                GameObject.Wake(root);
            }
        }
    }
}
