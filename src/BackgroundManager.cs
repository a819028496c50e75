/*
 * Chooses the background sprites for the selected level. Levels are grouped into sections of six,
 * and the section number indexes every layer's sprite array.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour {

    [Header ("Static Back Layer")]
    public SpriteRenderer srBackLayer;
    public Sprite[] spriteBackLayer;

    [Header ("Mid Layer")]
    public SpriteRenderer srMidLayer;
    public Sprite[] spriteMidLayer;

    [Header ("Front Layer")]
    public SpriteRenderer[] srFrontLayer;
    public Sprite[] spriteFrontLayer;

    [Header ("Ground Layer")]
    public SpriteRenderer srGroundLayer;
    public Sprite[] spriteGroundLayer;

	void Start () {
        int section;
        // Levels 1 to 6 map to section 0 and 7 to 12 to section 1. For example, level 12 gives
        // 12/6-1 = 1 and level 13 gives 13/6 = 2. Each sprite array needs at least section+1
        // entries.
        if(GameController.instance.gameData.selectedLevel % 6 == 0)
        {
            section = GameController.instance.gameData.selectedLevel / 6 - 1;
        }
        else
        {
            section = GameController.instance.gameData.selectedLevel / 6;
        }

        srBackLayer.sprite = spriteBackLayer[section];
        srMidLayer.sprite = spriteMidLayer[section];
        srGroundLayer.sprite = spriteGroundLayer[section];
        // All front-layer renderers get the same sprite.
        foreach(SpriteRenderer sr in srFrontLayer)
        {
            sr.sprite = spriteFrontLayer[section];
        }
	}
}
