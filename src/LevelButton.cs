/*
 * Unlocks a level-select button by showing it and making its image clickable; a passed level also
 * shows its won flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
    public Image image;
    public GameObject wonFlag; 
    public void MarkAsPassed( )
    {
        this.gameObject.SetActive(true);
        this.image.raycastTarget = true;
        wonFlag.SetActive(true);
    }

    public void MarkAsCurrent()
    {
        this.gameObject.SetActive(true);
        this.image.raycastTarget = true;
    }
}
