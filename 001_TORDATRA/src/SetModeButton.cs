/*
 * Button that switches MainProcess to the configured mode id when clicked.
 */
using UnityEngine;
using TORDATRA;
using TORDATRA.BrariDex;


public class SetModeButton : ButtonController
{
    [SerializeField]
    private int _modeId;

    protected override void Awake()
    {
        base.Awake();
        _button.onClick.AddListener(() => MainProcess.instance.SetMode(_modeId));
    }
}
