/*
 * Lays out a bar swinging between from and to: sets the PositionSwing endpoints and a travel time
 * of path length over speed, sizes both hinge sprites by that length, and centres and turns the
 * outer hinge on the path. Runs on Start, and every frame in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MovingBar : MonoBehaviour
{
    private const float MOVING_SPEED = 1f;


    public PositionSwing bar;
    public SpriteRenderer hingeOut;
    public SpriteRenderer hingeIn;
    public Vector2 from;
    public Vector2 to;

    void Start()
    {
        Setup();
    }

    private void Update()
    {
        if (!Application.isPlaying) Setup();
    }

    private void Setup()
    {
        var delta = this.from - this.to;
        var length = delta.magnitude;
        var middle = 0.5f * (this.from + this.to);

        this.bar.from = this.from;
        this.bar.to = this.to;
        // At speed 1, a 3-unit path takes 3 s.
        this.bar.time = length / MOVING_SPEED;
        this.bar.local = true;

        this.hingeOut.size = new Vector2(1.28f, 2.5f * length + 1f);
        this.hingeIn.size = new Vector2(1.28f, 7.5f * length);

        this.hingeOut.transform.localPosition = new Vector3(middle.x, middle.y, this.hingeOut.transform.localPosition.z);
        // The signed angle turns the hinge left or right, as the bar leans.
        this.hingeOut.transform.localEulerAngles = new Vector3(0f, 0f, Vector2.SignedAngle(Vector2.down, this.from - this.to));
    }
}
