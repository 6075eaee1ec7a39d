/*
 * Base for the scene's single intro: subclasses supply the gymnast's starting pose and the start,
 * launch and showy-move hooks. The move runs when a screenshot starts or the inventory preview is
 * clicked. Both subscriptions are dropped on destroy.
 */
using UnityEngine;
using TORDATRA.BrariDex;

public abstract class GameModeIntro : MonoSingleton<GameModeIntro>
{
    public abstract Vector3 gymnastPosition { get; }
    public abstract float gymnastAngle { get; }
    protected bool isLaunched
    {
        get;
        private set;
    }

    void Start()
    {
        OnStart();
        ViralityManager.onInitiateScreenshot += CoolMove;
        InventoryPreview.onPreviewClicked += CoolMove;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        ViralityManager.onInitiateScreenshot -= CoolMove;
        InventoryPreview.onPreviewClicked -= CoolMove;
    }

    public void Launch()
    {
        OnLaunch();
        // This is set after OnLaunch, so the hook still sees isLaunched as false.
        isLaunched = true;
    }

    protected abstract void OnStart();
    protected abstract void OnLaunch();
    protected abstract void CoolMove();

    protected void StartGame()
    {
        Debug.Log("StartGame");
        MonoSingleton<GameManager>.instance.StartGame();
    }
}
