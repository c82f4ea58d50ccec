// Stand-in for Unity's UI event system (UnityEngine.EventSystems): no UI is drawn, so a UI raycast
// hits nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        /// <summary>The scene's event system.</summary>
        public static EventSystem current { get { return Engine.FindLive<EventSystem>(); } }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult { }
}
