/*
 * A base projectile that moves in an arc every frame. Horizontal speed is constant, and its sign
 * comes from localScale.x; vertical speed changes by gravity each frame. Subclasses set
 * currentSpeedY to speedY0 at launch and may add more behaviour around base.Update.
 */
using UnityEngine;

public class NemXien : MonoBehaviour {

    protected Transform trans;

    public float speedX0;
    public float speedY0;
    public float gravity;

    protected float currentSpeedY;

    protected Vector3 currentPosition;
    public Vector3 firePosition;

    protected Vector3 lastPos;
    protected Vector3 relativePos;
    protected Quaternion rotation;

    #region Unity_Functions

    protected virtual void Awake() {
        trans = transform;
    }

    protected virtual void Update() {
        #region Cong_Thuc_Ton_Chinh_SpeedY
        // Speed is updated before the position step, so the first frame already uses the reduced
        // speed.
        currentSpeedY += gravity * Time.deltaTime;
        #endregion Cong_Thuc_Ton_Chinh_SpeedY

        #region Cong_Thuc_Di_Chuyen
        currentPosition = trans.localPosition;
        currentPosition.x += speedX0 * Time.deltaTime * trans.localScale.x;
        // For example, with speedY0 10, gravity -30 and dt 0.02, speed becomes 9.4 and y rises
        // 0.188 - 0.006 = 0.182.
        currentPosition.y += currentSpeedY * Time.deltaTime + 0.5f * gravity * Time.deltaTime * Time.deltaTime;
        trans.localPosition = currentPosition;
        #endregion Cong_Thuc_Di_Chuyen
    }
    #endregion Unity_Functions
}
