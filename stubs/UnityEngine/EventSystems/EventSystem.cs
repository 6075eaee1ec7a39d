// Stand-in for UnityEngine.EventSystems.EventSystem: the enabled event system and the selected object; the host delivers input.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();
        private GameObject _selected;

        /// <summary>The first enabled event system, or null when none is enabled (input is then blocked).</summary>
        public static EventSystem current
        {
            get { _systems.RemoveAll(s => s == null); return _systems.Count > 0 ? _systems[0] : null; }
        }

        public GameObject currentSelectedGameObject => _selected;
        public void SetSelectedGameObject(GameObject selected) => _selected = selected;

        protected override void OnEnable() { base.OnEnable(); _systems.Add(this); }
        protected override void OnDisable() { _systems.Remove(this); base.OnDisable(); }
    }
}
