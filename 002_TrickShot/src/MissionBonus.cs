using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The global reward under the daily missions: how many are claimed, the reward paid once all are,
/// and whether it was taken today.
/// </summary>
public class MissionBonus : MonoBehaviour
{
    [SerializeField]
    private MissionFillBar _fillBar;
    [SerializeField]
    private Text _progressText;
    [SerializeField]
    private Text _rewardText;
    [SerializeField]
    private GameObject _claimedObject;

    public void Set(int claimed, int total, bool globalClaimed, int globalReward)
    {
        _fillBar.SetFill(claimed, total, _progressText, false, null);
        _rewardText.text = globalReward.ToString();
        _claimedObject.SetActive(globalClaimed);
    }
}
