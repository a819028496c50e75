/*
 * Fits an orthographic camera so that its left edge sits at x = -10, and gives the player the
 * visible x range as clampX.
 */
using UnityEngine;

namespace Tutorial
{
    public class SetTutorialCamPosition : MonoBehaviour
    {
        public PlayerTutorial player;

        void Start()
        {
            SetCamPosition();
        }

        public void SetCamPosition()
        {
            Camera cam = GetComponent<Camera>();
            cam.orthographicSize = 4f;
            float height = cam.orthographicSize * 2f;
            float width = cam.aspect * height;
            // Height is 2 * 4 = 8. With a 16:9 aspect the width is about 14.22, so the camera
            // moves to about -2.89 and clampX becomes about (-10, 4.22).
            transform.position = new Vector3(-10f + width / 2f, transform.position.y, transform.position.z);
            player.clampX = new Vector2(transform.position.x - width / 2f, transform.position.x + width / 2f);
        }
    }
}
