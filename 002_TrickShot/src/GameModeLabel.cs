/*
 * Shows the current game mode's name, icon and colour on a UI label. The label is refreshed on
 * Awake, each time it is enabled and on every change of active scene. After each refresh the size
 * fitter is re-run one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameModeLabel : MonoBehaviour
{
    [SerializeField] Text nameLbl = default;
    [SerializeField] Image iconImg = default;
    [SerializeField] Image bgImg = default;

    private ContentSizeFitter fitter;

    void Awake()
    {
        // The fitter must be fetched before the first UpdateLabel call, because UpdateFitter uses
        // it.
        fitter = GetComponent<ContentSizeFitter>();
        UpdateLabel();
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnActiveSceneChanged;
    }

    void OnDestroy()
    {
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= OnActiveSceneChanged;
    }

    void OnActiveSceneChanged(UnityEngine.SceneManagement.Scene previousScene, UnityEngine.SceneManagement.Scene newScene)
    {
        UpdateLabel();
    }

    void OnEnable()
    {
        UpdateLabel();
    }

    void UpdateLabel()
    {
        // The values are read fresh from the manager's current mode each time, so no copy goes
        // stale.
        nameLbl.text = MonoSingleton<GameModesManager>.instance.currentGameMode.modeName;
        iconImg.sprite = MonoSingleton<GameModesManager>.instance.currentGameMode.icon;
        bgImg.color = MonoSingleton<GameModesManager>.instance.currentGameMode.color;

        // Each refresh starts its own coroutine. Several refreshes in one frame each turn the
        // fitter off and then on again.
        StartCoroutine(UpdateFitter());
    }

    IEnumerator UpdateFitter()
    {
        fitter.enabled = false;
        yield return null; // Let rect transform resize itself. If we don't do this we get a warning and potential weird positionning
        fitter.enabled = true;
    }
}
