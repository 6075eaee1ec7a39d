/*
 * Base ScriptableObject for a mode that MainProcess clones and drives. Initialize stores the
 * owning process and calls OnInitialize, Select calls OnSelected, and MainProcess calls
 * OnLeaveMode before switching away.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
    [CreateAssetMenu(
	fileName = "NonGameplayMode",
	menuName = "Non Gameplay Mode",
	order = 1)]
    public class Mode : ScriptableObject
    {
        public int id { get; private set; }
        protected MainProcess _process;
    

        public void Initialize(MainProcess process)
        {
            _process = process;
            OnInitialize();
        }
        public void Select()
        {
            OnSelected();
        }
        protected virtual void OnInitialize() { }
        protected virtual void OnSelected() { }

        public virtual void OnLeaveMode() { }
        public void SetId(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// This is a plain cast, so it throws InvalidCastException when the types do not match.
        /// </summary>
        public static T Cast<T>(object o)
        {
            return (T)o;
        }
    }
}
