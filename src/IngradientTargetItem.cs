/*
 * Target item view that takes its image, check mark and count text from its own component or from
 * named children. InitializeView picks a sprite for the target's novaType and then runs the
 * collected handler once with the same data. GetSpriteTarget maps a type string to a sprite: ball
 * colours first, then fixed GameConfig types in order, then puzzle-drop colours, with null when
 * nothing matches. Most helpers read the sprite from a component on a GameConfig prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngradientTargetItem : TargetItemUIView
{
	public const string TARGET_NUMBER_NAME	= "tfTargetNum";
	public const string TARGET_CHECK_NAME	= "check";

	protected override void InitComponent()
	{
		base.InitComponent ();
		// Each lookup fills only a field that is still null, so repeated calls keep earlier
		// assignments; the puzzle-drop subclass calls this on every Show and Hide.
		if (image == null)
			image = GetComponent<Image>();

		if (check == null) 
		{
			Transform target_check = transform.FindChild( TARGET_CHECK_NAME );
			if (target_check != null) 
			{
				check = target_check.GetComponent<Image>();
			}
		}

		if (rightText == null) 
		{
			Transform target_num = transform.FindChild( TARGET_NUMBER_NAME );
			if (target_num != null) 
			{
				rightText = target_num.GetComponent<Text>();
			}
		}
	}

	public override void InitializeView(TargetItem targetData, string textValue, Vector2 scaleFactor, bool showCurrentCount)
	{
		base.InitializeView (targetData, textValue, scaleFactor, showCurrentCount);
		if (image != null) 
		{
			image.sprite = GetSpriteTarget(targetData.novaType);
		}
		OnIngradientCollectedHandler (targetData);
	}


	/// <summary>
	/// Overridden with an empty body, so scale changes leave this view's size untouched.
	/// </summary>
	public override void UpdateScale(Vector2 scaleFactor)
	{

	}

	public static Sprite GetSpriteTarget(string type)
	{
        Sprite target_sprite = null;
        int colorId = -1;
		// SourchType reports a colour id through out, and GetSpriteBall reads ballsSprites[colorId
		// - 1], so colour 1 maps to index 0.
		if ( Filler.SourchType(type, GameConfig.TargetBalls, out colorId)) 
		{
			target_sprite = GetSpriteBall(colorId, GameConfig.BALL_SIMPlE_GRAPHIC);
		} 
		else if (type == GameConfig.TargetCannonBooster) 
		{
			target_sprite = GetSpriteCannonBoost(GameConfig.CANNON_BOOST);
		} 
		else if (type == GameConfig.TargetCombo4X) 
		{
			target_sprite = GetSpriteStrippedBall(GameConfig.BALL_STRIPPED_GRAPHIC);
		} 
		else if (type == GameConfig.TargetStaticLocker) 
		{
			target_sprite = GetSpriteLocker(GameConfig.BLOCKER_WRAPPER_GRAPHIC);
		} 
		else if (type == GameConfig.TargetSubstrate) 
		{
			target_sprite = GetSpriteSubstrate(GameConfig.GLASS_GRAPHIC);
		} 
		else if (type == GameConfig.TargetMoveLocker) 
		{
			target_sprite = GetSpriteLocker(GameConfig.BLOCKER_MOVER);
		} 
		else if (type == GameConfig.TargetStaticRoot) 
		{
			target_sprite = GetSpritesStaticRootElement(GameConfig.STATIC_ROOT_ELEMENT);
		} 
		else if (type == GameConfig.TargetMoveRoot) 
		{
			target_sprite = GameConfig.MOVE_ROOT_UI;
		} 
		else if (type == GameConfig.TargetMarker) 
		{
			target_sprite = GameConfig.MARKER_UI;
		} 
		else if ( Filler.SourchType(type, GameConfig.TargetPuzzleDrop, out colorId)) 
		{
			target_sprite = GetSpritePuzleDrop(colorId);
		} 
		return target_sprite;
	}
	static Sprite GetSpriteBall(int colorId, GameObject gameObject)
	{
		// A null prefab or a prefab without a Ball component yields null instead of throwing.
		if (gameObject == null) 
		{
			return null;
		}
		Ball ingradientModel = gameObject.GetComponent<Ball>();
		if (ingradientModel != null) 
		{
			return ingradientModel.ballsSprites[colorId - 1];
		}
		return null;
	}
	
	static Sprite GetSpriteStrippedBall(GameObject gameObject)
	{
		if (gameObject == null) 
		{
			return null;
		}
		Ball ingradientModel = gameObject.GetComponent<Ball>();
		if (ingradientModel != null) 
		{
			return ingradientModel.ballsSprites[0];
		}
		return null;
	}
	
	static Sprite GetSpritesStaticRootElement(GameObject gameObject)
	{
		if (gameObject == null) 
		{
			return null;
		}
		StaticRootElement ingradientModel = gameObject.GetComponent<StaticRootElement>();
		if (ingradientModel != null) 
		{
			// Uses index 1 of sprites, while the ball, cannon and locker helpers use index 0.
			return ingradientModel.sprites[1];
		}
		return null;
	}
	
	static Sprite GetSpriteSubstrate(GameObject gameObject)
	{
		Glass ingradientModel = gameObject.GetComponent<Glass>();
		if (ingradientModel != null) 
		{
			SpriteRenderer renderer = ingradientModel.GetComponent<SpriteRenderer>();
			if (renderer != null) 
			{
				return renderer.sprite;
			}
		}
		return null;
	}

    static Sprite GetSpriteCannonBoost(GameObject gameObject)
    {
        CannonBoost ingradientModel = gameObject.GetComponent<CannonBoost>();
        if (ingradientModel != null)
        {
            return ingradientModel.ballsSprites[0];
        }
        return null;
    }

	static Sprite GetSpriteLocker(GameObject gameObject)
	{
        Blocker locker = gameObject.GetComponent<Blocker>();
		if (locker != null) 
		{
            return locker.stateSprites[0];
		}
		return null;
	}

    static Sprite GetSpritePuzleDrop(int colorId)
    {
        int index = colorId - 1;
        // Colour ids are 1-based: with four sprites, colour 4 reads index 3, while colour 0 or 5
        // returns null.
        if (index < 0 || index >= GameConfig.PUZZLE_DROP_UI.Length)
        {
            return null;
        }

        return GameConfig.PUZZLE_DROP_UI[index];
    }
}
