/*
 * An arrow that reuses NemXien's arc motion. A creep animation event launches it from the creep's
 * position, mirrored to the creep's facing. Each frame it turns to follow its path, and once it
 * drops below y = 0 it stops, loses its collider and deactivates a second later. Hitting something
 * deactivates it at once.
 */
using UnityEngine;

public class ArrowCreep5 : NemXien {

    public Transform creep5;
    public Transform root;
    private BoxCollider2D box2D;
    public Sprite[] spriteArrow;
    private SpriteRenderer spriteRenderer;

    #region Unity_Functions

    protected override void Awake() {
        base.Awake();
        box2D = GetComponent<BoxCollider2D>();
    }

    public void EnableArrow() {  //called by event in the animation
        gameObject.SetActive(true);
        // Copying the creep's scale makes NemXien's x step use the same direction sign. When the
        // creep faces left, the x of the fire offset is mirrored.
        trans.localScale = creep5.localScale;

        if (trans.localScale.x > 0) {
            trans.localPosition = creep5.localPosition + firePosition;
        } else {
            trans.localPosition = creep5.localPosition + new Vector3(-firePosition.x, firePosition.y, firePosition.z);
        }

        currentSpeedY = speedY0;
        box2D.enabled = true;
        this.enabled = true;
        trans.parent = root;
    }

    protected override void Update() {
        #region Stop_Moving_Condition
        // Below ground the arrow stops: the collider and Update are disabled right away, and the
        // object is hidden after one second.
        if (trans.localPosition.y < 0) {
            Invoke("DisableObject", 1f);
            box2D.enabled = false;
            this.enabled = false;
            return;
        }
        #endregion Stop_Moving_Condition

        base.Update();
        RotateToPath();
    }

    void RotateToPath() {
        // lastPos - currentPosition points backward, so looking along its negation gives the
        // travel direction. That pitch becomes a z tilt, with its sign flipped by scale so
        // mirrored arrows tilt the right way.
        relativePos = lastPos - currentPosition;
        rotation = Quaternion.LookRotation(-relativePos);
        trans.rotation = rotation;
        trans.eulerAngles = new Vector3(0, 0, -trans.eulerAngles.x * trans.localScale.x);
        lastPos = currentPosition;
    }

    void DisableObject() {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D() {  //tat effect khi cham vao hero
        gameObject.SetActive(false);
    }

    public void SetArrowSprite() {
        if (!spriteRenderer) {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        // Level N uses spriteArrow[N - 1].
        spriteRenderer.sprite = spriteArrow[GameController.theNextEnemyLevel - 1];
    }
    #endregion Unity_Functions

    public void SetGravityBaseOnLevel() {
        // Higher levels give weaker gravity. Level 3, for example, gives -24 and a flatter arc.
        gravity = -30 + GameController.theNextEnemyLevel * 2;
    }

}
