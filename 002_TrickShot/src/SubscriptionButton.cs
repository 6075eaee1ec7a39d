/*
 * Shows the subscription button only to non-VIP players, follows VIPManager status changes, and
 * opens the subscription popup on click.
 */
using TORDATRA.BrariDex;

public class SubscriptionButton : ButtonController
{
    protected override void Awake()
    {
        base.Awake();
        _button.onClick.AddListener (OnClick);

        // Applies the current status first, since the event only reports later changes.
        UpdateState(SingletonMB<VIPManager>.instance.isVIP);

        VIPManager.onVIPStatusChanged += UpdateState;
    }

    void OnDestroy()
    {
        VIPManager.onVIPStatusChanged -= UpdateState;
    }

    void UpdateState (bool vip)
    {
        if(vip)
            Hide();
        else
            Show();
    }

    public void Hide()
    {
        // Zero alpha plus no raycast blocking makes the button invisible and unclickable while its
        // GameObject stays active.
        this.GetOrAddComponent<UnityEngine.CanvasGroup>().alpha = 0;
        this.GetOrAddComponent<UnityEngine.CanvasGroup>().blocksRaycasts = false;
    }

    public void Show()
    {
        this.GetOrAddComponent<UnityEngine.CanvasGroup>().alpha = 1;
        this.GetOrAddComponent<UnityEngine.CanvasGroup>().blocksRaycasts = true;
    }

    void OnClick ()
    {
        PopupView.ShowPopup<SubscriptionPopup>(false, false);
    }
}
