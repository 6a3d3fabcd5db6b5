// Stand-in for Unity's UI and event types (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events):
// texts, images and buttons hold their state; the event system keeps the selection and sends a controller's moves.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    static class Listener
    {
        // Unity skips a listener whose target is a destroyed UnityEngine.Object.
        public static bool Alive(Delegate call) => !(call.Target is Object o) || o;
    }

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (UnityAction l in listeners.ToList()) if (Listener.Alive(l)) l(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg) { foreach (UnityAction<T0> l in listeners.ToList()) if (Listener.Alive(l)) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left, Up, Right, Down, None }
    public class BaseEventData { }
    public class AxisEventData : BaseEventData { public MoveDirection moveDir; public Vector2 moveVector; }
    public interface IEventSystemHandler { }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }
        public GameObject firstSelectedGameObject;
        void OnEnable() { current = this; }
        /// <summary>
        /// Only stores the object, whereas Unity also sends the deselect and select events.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class MaskableGraphic : Graphic { }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;
        public TextAnchor alignment;
        public bool resizeTextForBestFit;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
        public bool preserveAspect;
        public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height); }
    }

    public class RawImage : MaskableGraphic { public Texture texture; }

    public struct Navigation
    {
        public enum Mode { None, Horizontal, Vertical, Automatic = 3, Explicit }
        public Mode mode;
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
    }

    public class Selectable : UIBehaviour, IMoveHandler
    {
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
        public bool interactable = true;
        public static List<Selectable> allSelectables => Object.FindObjectsOfType<Selectable>().Where(s => s.isActiveAndEnabled).ToList();

        public void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);

        public Selectable FindSelectable(Vector3 dir)
        {
            // Unity's rule: the best aligned and nearest, scored by dot(direction, offset) / offset's squared length
            Vector3 from = transform.position, d = dir.normalized;
            // Unlike Unity, it measures between transform centres rather than from the rect edge,
            // and it does not skip targets that are not interactable.
            return allSelectables.Where(s => s != this && Dot(s.transform.position - from, d) > 0)
                .OrderByDescending(s => Dot(s.transform.position - from, d) / Dot(s.transform.position - from, s.transform.position - from)).FirstOrDefault();
        }
        /// <summary>
        /// Drops z, unlike Unity's Vector3.Dot, so depth never changes the score.
        /// </summary>
        static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y;

        public virtual void OnMove(AxisEventData e)
        {
            Selectable explicitTarget = e.moveDir switch
            {
                MoveDirection.Up => navigation.selectOnUp, MoveDirection.Down => navigation.selectOnDown,
                MoveDirection.Left => navigation.selectOnLeft, MoveDirection.Right => navigation.selectOnRight, _ => null
            };
            // Unity searches along the unit direction of moveDir and honours the None, Horizontal
            // and Vertical modes; this stub searches along the raw moveVector for every
            // non-explicit mode.
            Selectable next = navigation.mode == Navigation.Mode.Explicit ? explicitTarget : FindSelectable(e.moveVector);
            if (next != null && next.isActiveAndEnabled) next.Select();
        }

        static Vector2 lastAxis;
        internal static void Reset() => lastAxis = Vector2.zero;
        /// <summary>A controller's axis push, sent as a move to the selected object (what Unity's input module does).</summary>
        internal static void SendMoves()
        {
            var axis = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            bool pushed = (axis.x != 0 && lastAxis.x == 0) || (axis.y != 0 && lastAxis.y == 0);
            lastAxis = axis;
            GameObject selected = EventSystem.current?.currentSelectedGameObject;
            // Unity's input module also sends moves without a joystick and repeats them while the
            // axis is held; here only a fresh push with a joystick connected gets through.
            if (!pushed || Input.GetJoystickNames().Length == 0 || selected == null) return;
            var e = new AxisEventData { moveVector = axis };
            e.moveDir = Math.Abs(axis.x) >= Math.Abs(axis.y) ? (axis.x > 0 ? MoveDirection.Right : MoveDirection.Left) : (axis.y > 0 ? MoveDirection.Up : MoveDirection.Down);
            foreach (IMoveHandler h in selected.GetComponents<IMoveHandler>()) h.OnMove(e);
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable { public bool isOn; }
    public class Canvas : Behaviour { }
    public class CanvasScaler : UIBehaviour { }
}
