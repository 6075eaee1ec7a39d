/*
 * Resizes a building to a requested width and height while keeping its left side pinned at a fixed
 * local x. It also retiles the texture to match the new scale, shows the finish line and moves the
 * death zone to a fixed height. Other code reads the x positions of the two end markers as the
 * building's horizontal bounds.
 */
using UnityEngine;

public class ClimbingBuilding : MonoBehaviour
{
    private const float BUILDING_LEFT_END = -4f;

    [SerializeField] private Transform leftEnd = default;
    [SerializeField] private Transform rightEnd = default;
    [SerializeField] private Transform buildingScaler = default;
    [SerializeField] new private Renderer renderer = default;
    [SerializeField] private float tilingMultiplier = .1f;
    [SerializeField] private LevelNodeFinishLine _finishLine = default;
    [SerializeField] private Transform deathZone = default;

    public LevelNodeFinishLine finishLine => _finishLine;

    public float minXPos => leftEnd.position.x;
    public float maxXPos => rightEnd.position.x;

    public void Init(float width, float height)
    {
        // Only the x scale changes here, and the height goes to the child scaler, so the two axes
        // are sized on separate transforms.
        transform.localScale = new Vector3(width, transform.localScale.y, transform.localScale.z);
        // For example, height 20 with a local y of 2 gives a scaler y of (20 - 2) * 2 = 36.
        buildingScaler.localScale = new Vector3(buildingScaler.localScale.x, (height - transform.localPosition.y) * 2, buildingScaler.localScale.z);
        var localPos = transform.localPosition;
        // The centre sits half the width to the right of -4, so width 10 gives x = 1.
        localPos.x = BUILDING_LEFT_END + (width * .5f);
        transform.localPosition = localPos;

        // With the default multiplier of 0.1, width 10 and scaler y 36 give a texture scale of (1,
        // 1.8). Reading .material gives this renderer its own material copy.
        renderer.material.SetTextureScale("_MainTex", new Vector2(transform.localScale.x * tilingMultiplier, buildingScaler.localScale.y * .5f * tilingMultiplier));

        finishLine.gameObject.SetActive(true);

        deathZone.position = new Vector3(deathZone.position.x, -5, deathZone.position.z);
    }
}
