using System.Collections.Generic;
using System.Linq;
using TMPro;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>The framework's UI shell in the start's Views scene: popups, back and quit, pages, screens, notices.</summary>
    public class UiShellTests : World
    {
        private static string TextOf(string name) => Find<TextMeshProUGUI>(name).text;

        [Fact]
        public void PopupsShowQueueAndCloseWithTheAnimationFlag()
        {
            Boot();
            int shown = 0, closed = 0;
            PopupView.onPopupShow += () => shown++;
            PopupView.onPopupClose += () => closed++;
            Animator animator = Find<PopupAnimationController>().GetComponent<Animator>();

            PopupView.ShowSimplePopup("Hello", "A message", "OK");
            // The queued popup waits until the shown one closes.
            PopupView.QueuePopup(PopupView.GetPopup<ExitPopup>());
            Host.Step();
            Assert.IsType<SimplePopup>(PopupView.currentPopup);
            Assert.Equal(("Hello", "A message", "OK"), (TextOf("Title"), TextOf("Message"), TextOf("MainButtonText")));
            Assert.False(Find<TextMeshProUGUI>("AdditionalButtonText").transform.parent.gameObject.activeSelf);
            Assert.False(animator.GetBool("Close"));

            // Tap gives null when the tap reaches its control; a hidden control gives a non-null
            // result, as with FooterMissions below.
            Assert.Null(Tap("MainButton"));
            // Going from one popup to the queued next one keeps the view open, so the Close flag
            // stays unset.
            Assert.IsType<ExitPopup>(PopupView.currentPopup);
            Assert.Equal("Do you really want to quit?", TextOf("Message"));
            Assert.False(animator.GetBool("Close"));

            Assert.Null(Tap("AdditionalButton"));
            // The view deactivates only after the close animation has had time to run.
            Wait(0.5f);
            Assert.Null(PopupView.currentPopup);
            Assert.True(animator.GetBool("Close"));
            Assert.False(Find<PopupView>().gameObject.activeSelf);
            // The exit popup's additional button only dismisses it; its main button quits.
            Assert.False(Host.quitRequested);
            // Each of the two popups raises one show and one close.
            Assert.Equal((2, 2), (shown, closed));

            // A destroyed controller no longer sets the flag.
            Object.Destroy(Find<PopupAnimationController>());
            Host.Step();
            // Clearing the flag first means the check below sees only a new set.
            animator.SetBool("Close", false);
            PopupView.ShowSimplePopup("Hello", "A message", "OK");
            Assert.Null(Tap("MainButton"));
            Assert.False(animator.GetBool("Close"));
        }

        [Fact]
        public void SettingsShowLocalizedTitleAndCreditsReturnToThem()
        {
            Boot();
            Assert.Null(Tap("SettingsButton"));
            Assert.IsType<SettingsPopup>(PopupView.currentPopup);
            Assert.Equal(("Settings", "Close"), (TextOf("Title"), TextOf("MainButtonText")));

            // The credits popup replaces settings and hides its title.
            Assert.Null(Tap("CreditsButton"));
            Assert.IsType<SimplePopup>(PopupView.currentPopup);
            Assert.Equal("Game design: the TrickShot team\nCode: the TORDATRA team", TextOf("Message"));
            Assert.False(Find<TextMeshProUGUI>("Title").gameObject.activeSelf);

            // Closing the credits returns to the settings popup with its title shown again.
            Assert.Null(Tap("MainButton"));
            Assert.IsType<SettingsPopup>(PopupView.currentPopup);
            Assert.Equal("Settings", TextOf("Title"));
            Assert.Null(Tap("SoundToggle"));
        }

        [Fact]
        public void BackFocusesTheDefaultPageThenAsksToQuit()
        {
            Boot();
            ScrollSnap snap = Find<PageView>().GetScrollSnap();
            Assert.Null(Tap("ShopTab"));
            Assert.Equal(1, snap.currentElementIndex);

            // Back from a page other than the default one goes to page 0 and opens no popup.
            Assert.Null(Tap("BackButton"));
            Assert.Equal(0, snap.currentElementIndex);
            Assert.Null(PopupView.currentPopup);

            Assert.Null(Tap("BackButton"));
            Assert.IsType<ExitPopup>(PopupView.currentPopup);
            Assert.Null(Tap("MainButton"));
            Assert.True(Host.quitRequested);
        }

        private static void Swipe(GameObject pager, float dx)
        {
            var data = new PointerEventData(EventSystem.current) { position = new Vector2(500f, 900f) };
            ExecuteEvents.Execute(pager, data, ExecuteEvents.beginDragHandler);
            data.position += new Vector2(dx, 0f);
            ExecuteEvents.Execute(pager, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(pager, data, ExecuteEvents.endDragHandler);
            // Stepping once lets the page view act on the ended drag.
            Host.Step();
        }

        [Fact]
        public void SwipePastTheThresholdFocusesTheNextPageAndItsMode()
        {
            Boot();
            PageView view = Find<PageView>();
            var focused = new List<string>();
            view.onPageFocused += p => focused.Add(p.id);
            float width = ((RectTransform)view.transform).rect.width;

            // A drag of 20% of the width stays under the page threshold; 50% passes it.
            Swipe(view.gameObject, -0.2f * width);
            Assert.Empty(focused);

            Swipe(view.gameObject, -0.5f * width);
            Assert.Equal(new[] { "ShopPage" }, focused);
            // The shop page puts the game in mode 5.
            Assert.Equal(5, MainProcess.instance.currentMode().id);

            Swipe(view.gameObject, 0.5f * width);
            Assert.Equal(new[] { "ShopPage", "HomePage" }, focused);
            Assert.Equal(0, MainProcess.instance.currentMode().id);
        }

        [Fact]
        public void TabsAndFooterFocusTheirPagesAndSetTheirMode()
        {
            Boot();
            var focused = new List<string>();
            Find<PageView>().onPageFocused += p => focused.Add(p.id);
            // The page view and the page manager both report into this one list, so its order
            // mixes both sources.
            FCStartPageManager pager = FCStartPageManager.instance;
            pager.onPageFocused += p => focused.Add(p.id);

            // The footer shows in mode 0 only: the shop page's mode 5 hides it.
            Assert.Null(Tap("ShopTab"));
            Assert.Equal(5, MainProcess.instance.currentMode().id);
            Assert.NotNull(Tap("FooterMissions"));
            Assert.Null(Tap("HomeTab"));
            Assert.Null(Tap("FooterMissions"));
            Assert.Equal(FCStartPageManager.PAGE_MISSIONS, pager.focusedPage.id);
            Assert.Equal(0, MainProcess.instance.currentMode().id);
            Assert.Null(Tap("FooterHome"));
            Assert.Equal(0, MainProcess.instance.currentMode().id);
            Assert.Equal(new[] { "ShopPage", "HomePage", "MissionsPage", "HomePage" }, focused);
        }

        [Fact]
        public void AViewOpenedAgainWhileItClosesStaysShown()
        {
            Boot();
            PageView view = Find<PageView>();
            // Opening again before the close has finished must cancel the pending deactivation.
            view.Close();
            view.Open();
            Wait(0.1f);
            Assert.True(view.isOpen && view.gameObject.activeSelf);
        }

        [Fact]
        public void SelectingAModeOpensItsScreenAndClosesThePreviousOne()
        {
            Boot();
            GameObject start = Find<StartScreen>().gameObject, game = Find<ModeViewGOSetActive>("GameScreen").gameObject;
            var seen = new List<string>();
            ModeView.OnModeEnterTransitionComplete += m => seen.Add("enter " + m);
            ModeView.OnModeQuitTransitionComplete += m => seen.Add("quit " + m);
            // This gives the start screen's fade-in time to reach full alpha.
            Wait(1f);
            Assert.Equal(1f, Find<StartScreen>().canvasGroup.alpha);
            Assert.Equal((true, false), (start.activeSelf, game.activeSelf));

            // The start screen's Hud and footer are views of mode 0 too; the Hud's Home button goes with them.
            Assert.Null(Tap("GameButton"));
            Assert.Equal((false, true), (start.activeSelf, game.activeSelf));
            // The order among views is not fixed, so the entries are sorted. The three "quit 0"
            // entries are the start screen, the Hud and the footer.
            Assert.Equal(new[] { "enter 1", "quit 0", "quit 0", "quit 0" }, seen.OrderBy(s => s));
            seen.Clear();
            MainProcess.instance.SetMode(0);
            // SetMode switches the screens at once, with no wait.
            Assert.Equal((true, false), (start.activeSelf, game.activeSelf));
            Assert.Equal(new[] { "enter 0", "enter 0", "enter 0", "quit 1" }, seen.OrderBy(s => s));
        }

        [Fact]
        public void NoticesShowOneAtATimeAndHideAfterTheirDuration()
        {
            Boot();
            NoticeView view = Find<NoticeView>();
            Notice notice = Find<Notice>();
            Animator animator = view.GetComponent<Animator>();
            view.EnqueueNotice("First", notice);
            // The second notice waits in the queue while the first is shown.
            view.EnqueueNotice("Second", notice);
            Assert.Equal("First", Find<UnityEngine.UI.Text>("NoticeText").text);
            Assert.True(animator.GetBool("Show"));

            // Each notice stays up for less than 2.1 s.
            Wait(2.1f);
            Assert.Equal("Second", Find<UnityEngine.UI.Text>("NoticeText").text);
            Assert.True(animator.GetBool("Show"));

            Wait(2.1f);
            // Once the queue is empty, the Show flag is cleared.
            Assert.False(animator.GetBool("Show"));
        }
    }
}
