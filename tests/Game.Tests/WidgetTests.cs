using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TrickShotStart.Build;

namespace Game.Tests
{
    /// <summary>The framework's small UI parts, each built as a scene would hold it.</summary>
    public class WidgetTests : World
    {
        private static T Built<T>(params System.Type[] components) where T : Component
        {
            GameObject go = null;
            // go is set inside the callback, so it is read only after Host.Build returns.
            Host.Build(() => go = Make(typeof(T).Name, null, components));
            return go.GetComponent<T>();
        }

        private static PointerEventData Pointer(PointerEventData.InputButton button = PointerEventData.InputButton.Left)
            => new PointerEventData(EventSystem.current) { button = button };

        [Fact]
        public void CustomEventsButtonRaisesPointerDownAndUp()
        {
            CustomEventsButton button = Built<CustomEventsButton>(typeof(Image), typeof(CustomEventsButton));
            string seen = "";
            button.onPointerDown.AddListener(() => seen += "down;");
            button.onPointerUp.AddListener(() => seen += "up;");

            // The right button is ignored; only the left raises the events.
            ExecuteEvents.Execute(button.gameObject, Pointer(PointerEventData.InputButton.Right), ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(button.gameObject, Pointer(), ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(button.gameObject, Pointer(), ExecuteEvents.pointerUpHandler);
            Assert.Equal("down;up;", seen);
        }

        [Fact]
        public void InventoryPreviewClickRaisesItsEvent()
        {
            InventoryPreview preview = Built<InventoryPreview>(typeof(Image), typeof(Button), typeof(InventoryPreview));
            int clicks = 0;
            InventoryPreview.onPreviewClicked += () => clicks++;
            ExecuteEvents.Execute(preview.gameObject, Pointer(), ExecuteEvents.pointerClickHandler);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void ShakerJittersForItsDurationThenComesBackEvenWhenDeactivatedMidShake()
        {
            Shaker shaker = Built<Shaker>(typeof(Shaker));
            shaker.transform.localPosition = new Vector3(1f, 2f, 3f);
            shaker.Shake(0.5f, 1f);
            Host.Step();
            Vector3 moved = shaker.transform.localPosition;
            Assert.NotEqual(new Vector3(1f, 2f, 3f), moved);
            // The jitter moves x and y only.
            Assert.Equal(3f, moved.z);

            // After the 0.5 s shake ends, the position is back exactly where it started.
            Wait(0.6f);
            Assert.Equal(new Vector3(1f, 2f, 3f), shaker.transform.localPosition);

            // Deactivated mid-shake, it comes back and shakes again.
            shaker.Shake(0.5f, 1f);
            Host.Step();
            // Deactivating mid-shake puts the position back at once.
            shaker.gameObject.SetActive(false);
            shaker.gameObject.SetActive(true);
            Assert.Equal(new Vector3(1f, 2f, 3f), shaker.transform.localPosition);
            // A shake after reactivation must still move the object.
            shaker.Shake(0.5f, 1f);
            Host.Step();
            Assert.NotEqual(new Vector3(1f, 2f, 3f), shaker.transform.localPosition);
        }

        [Fact]
        public void StopInputsStopsAndResumesTheEventSystem()
        {
            Built<StopInputs>(typeof(EventSystem), typeof(StopInputs));
            var changes = "";
            StopInputs.onInputSystemChanged += on => changes += on + ";";
            StopInputs.StopInputSystem();
            Assert.Null(EventSystem.current);
            StopInputs.ResumeInputSystem();
            // A second resume while the system is running raises no change, so the log holds one
            // entry per real change.
            StopInputs.ResumeInputSystem();
            Assert.NotNull(EventSystem.current);
            Assert.Equal("False;True;", changes);
        }
    }
}
