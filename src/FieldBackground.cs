/*
 * Scales and tints the in-level background sprite. SetEpisodeBG loads the image for the current
 * level from Resources by an episode number and then resizes it. Screen-size events trigger the
 * same resize. The sprite is scaled so it covers the whole orthographic view. SetShadow darkens or
 * restores it.
 */
using UnityEngine;

public class FieldBackground : MonoBehaviour {
	public static FieldBackground instance;

	private SpriteRenderer spriteRenderer;

	public float worldScreenHeight;
	public float worldScreenWidth;

	private Transform mainTransform;
	private Vector3 dir;
	private Vector3 nextpos;


	public void Awake()
	{
		instance = this;
		mainTransform = transform;
		spriteRenderer = GetComponent<SpriteRenderer>();

		GameEvents.OnScreenSizeChanged += ResizeSpriteToScreen;
    }

	void OnDestroy()
	{
		GameEvents.OnScreenSizeChanged -= ResizeSpriteToScreen;
	}


	public void SetEpisodeBG() {
        int episodeBG;
        // Levels above 10 use the next episode's image. For example, level 12 with episodeId 2
        // loads "IngameBackgrounds/3", while level 7 with episodeId 2 loads "IngameBackgrounds/2".
        if (GameLevel.current.id > 10)
        {
            episodeBG = GameLevel.current.episodeId + 1;
        }
        else
        {
            episodeBG = GameLevel.current.episodeId;
        }
		spriteRenderer.sprite = Resources.Load<Sprite> ("IngameBackgrounds/" + episodeBG);
		ResizeSpriteToScreen();
    }
    
    private void ResizeSpriteToScreen()
    {
        // With no sprite loaded, for example before SetEpisodeBG runs or when the Resources path
        // is not found, the scale is left unchanged.
        if (spriteRenderer.sprite != null)
        {
            worldScreenHeight = Camera.main.orthographicSize * 2.0f;
            // With orthographicSize 5, the view is 10 units tall; on a 1920x1080 screen it is 10 /
            // 1080 * 1920 ≈ 17.78 units wide.
            worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
            
            // Taking the larger ratio makes the sprite cover both dimensions and crop the other. A
            // 10x10 sprite in that 17.78x10 view gets scale 1.778 and overflows vertically.
            float spriteScale = Mathf.Max(
            worldScreenWidth / spriteRenderer.sprite.bounds.size.x, worldScreenHeight / spriteRenderer.sprite.bounds.size.y);
            
            transform.localScale = new Vector3(spriteScale * 1f, spriteScale * 1f, 1f);
        }
    }

	internal void SetShadow(bool enabled)
	{
        // The shadow multiplies the sprite's colours by 0.3; the other branch restores full white,
        // meaning no tint.
        spriteRenderer.color = enabled ? new Color(0.3f, 0.3f, 0.3f) : new Color(1f, 1f, 1f);
	}
}
