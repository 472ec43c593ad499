// Stand-in-only: plays a pointer click on a UI object through the EventSystems handlers, as Unity's input module would (no mouse or raycaster here).

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        /// <summary>Why the last Click reached no handler ("" when it did).</summary>
        public static string LastRefusal { get; private set; } = "";

        /// <summary>Screen position used for an object: its world position (a screen-space overlay canvas
        /// maps world to screen one to one).</summary>
        public static Vector2 ScreenPositionOf(GameObject go)
        {
            Vector3 p = go.transform.position;
            return new Vector2(p.x, p.y);
        }

        /// <summary>True if a raycast could hit the object: it is active, every CanvasGroup above lets raycasts
        /// through, and if it carries Graphics at least one is enabled with raycastTarget on.</summary>
        public static bool CanReceivePointer(GameObject go, out string reason)
        {
            reason = "";
            if (go == null) { reason = "no object"; return false; }
            if (!go.activeInHierarchy) { reason = go.name + " is not active"; return false; }

            bool hasGraphic = false, anyTarget = false;
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is UnityEngine.UI.Graphic g)
                {
                    hasGraphic = true;
                    if (g.enabled && g.raycastTarget) anyTarget = true;
                }
            }
            if (hasGraphic && !anyTarget) { reason = go.name + " has no graphic with raycastTarget on"; return false; }

            Transform t = go.transform;
            while (t != null)
            {
                foreach (var c in t.gameObject.GetComponents<Component>())
                {
                    if (c is CanvasGroup group && group.enabled)
                    {
                        if (!group.blocksRaycasts) { reason = "CanvasGroup on " + t.name + " blocks raycasts"; return false; }
                        if (group.ignoreParentGroups) return true;
                    }
                }
                t = t.parent;
            }
            return true;
        }

        private static PointerEventData NewData(Vector2 position)
        {
            return new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left,
                position = position,
                delta = Vector2.zero,
            };
        }

        private static void Enter(GameObject target, PointerEventData data)
        {
            data.pointerEnter = target;
            Transform t = target.transform;
            while (t != null)
            {
                data.hovered.Add(t.gameObject);
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                t = t.parent;
            }
        }

        private static void Exit(PointerEventData data)
        {
            foreach (var go in data.hovered)
            {
                if (go != null) ExecuteEvents.Execute(go, data, ExecuteEvents.pointerExitHandler);
            }
            data.hovered.Clear();
            data.pointerEnter = null;
        }

        /// <summary>A left click on the object: enter, down, up, click (the click goes to the object that took
        /// the press when it also handles the click), then the pointer leaves. Returns true if any down or
        /// click handler received it.</summary>
        public static bool Click(GameObject target)
        {
            return Click(target, target != null ? ScreenPositionOf(target) : Vector2.zero);
        }

        public static bool Click(GameObject target, Vector2 screenPosition)
        {
            if (!CanReceivePointer(target, out string reason)) { LastRefusal = reason; return false; }
            LastRefusal = "";
            var data = NewData(screenPosition);
            Enter(target, data);

            try
            {
                data.eligibleForClick = true;
                GameObject pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
                GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
                if (pressed == null) pressed = clickHandler;
                data.pointerPress = pressed;

                if (data.pointerPress != null) ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                bool clicked = false;
                if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                {
                    clicked = ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
                }
                data.eligibleForClick = false;
                data.pointerPress = null;
                if (pressed == null && !clicked) LastRefusal = target.name + " has no pointer down/click handler";
                return pressed != null || clicked;
            }
            finally
            {
                Exit(data);
            }
        }
    }
}
