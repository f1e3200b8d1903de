/*
 * Shows a combo word at the field's centre cell. Create plays the matching sound, places the
 * object through FieldObject.Create, and swaps in a sprite built from a per-language texture
 * chosen by id.
 */
using UnityEngine;

public class ComboText : FieldObject
{
    public Sprite[] sprites;
    public static GameObject go;
	                                           
    private void Start()
    {
        transform.position += offsetAnimationPosition;
    }

    public override void Update()
    {
        base.Update();
    }

    public static ComboText Create(int id)
    {
        SoundControl.playSound("sound_combo_word_" + id);
        ComboText comboText = Create<ComboText>(Mathf.Floor(GameConfig.FIELD_SIZE / 2), Mathf.Floor(GameConfig.FIELD_SIZE / 2), GameConfig.COMBO_GRAPHIC, "combo_text", Globals.field.animationsContainer);
        // The texture must exist at this path, because its width and height are read without a
        // check.
        Texture2D texture = (Texture2D)Resources.Load("ComboTexts/" + Localization.currentLang + "/comboText" + id);
        comboText.gameObject.GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        return comboText;
    }

    public override void DestroyObject()
    {
        Destroy(gameObject);
    }
}
