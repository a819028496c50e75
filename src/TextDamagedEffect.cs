/*
 * Shows a number at a given spot by setting the text and activating the object; Awake caches the
 * transform and child TextMesh and puts the child renderer in the Main sorting layer at order 5.
 */
using UnityEngine;

/// <summary>
/// Manage the text effect that shows damage over Player and Creep
/// </summary>
public class TextDamagedEffect : MonoBehaviour
{
    private Transform trans;
    private TextMesh textMesh;

    private void Awake()
    {
        trans = transform;
        textMesh = GetComponentInChildren<TextMesh>();
        MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>();
        meshRenderer.sortingLayerName = "Main";
        meshRenderer.sortingOrder = 5;
    }

    public void ShowTextHitEffect(float Xposition, float yPos, int value)
    {
        // Local position with z fixed at 0.15, so x and y are in the parent's space.
        trans.localPosition = new Vector3(Xposition, yPos, 0.15f);
        textMesh.text = value.ToString();
        gameObject.SetActive(true);
    }

    public void ShowTextCoinEffect(float Xposition, float yPos, int value)
    {
        trans.localPosition = new Vector3(Xposition, yPos, 0.15f);
        // Coin amounts get a plus sign: 25 shows +25.
        textMesh.text = "+" + value.ToString();
        gameObject.SetActive(true);
    }

    private void Disable() {
        gameObject.SetActive(false);
    }

    public void ShowEffect(float value)
    {
        // Keeps the current position; the float prints as is, so 12.5 shows 12.5.
        textMesh.text = value.ToString();
        gameObject.SetActive(true);
    }
}
