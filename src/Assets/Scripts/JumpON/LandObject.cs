/*
 * Ground item that StepAtPosition shows at a point, with depth taken from its height and a sorting
 * layer chosen by map and type. Dissapear parks it far off screen. Blink makes Update pulse
 * BlinkSprite's alpha until the next StepAtPosition stops it and restores full alpha.
 */
using UnityEngine;

public class LandObject : MonoBehaviour {

	public LAND_OBJECT_TYPE Type;

	private bool isBlinking;
	private bool isBlinkingEffectIncreasing;
	public SpriteRenderer BlinkSprite;

	public void StepAtPosition(Vector3 position) 
	{
		isBlinking = false;
		BlinkSprite.material.color = new Color(BlinkSprite.material.color.r, BlinkSprite.material.color.g, BlinkSprite.material.color.b, 1);
		GetComponent<Animator>().SetTrigger("show");
		// Depth is y / 3 + 15, which is 15 more than a fireball at the same height; for example, y
		// = 300 gives z = 115.
		transform.position = new Vector3(position.x, position.y, position.y / 3 + 15);
		// On the TEMPLE map, every type except COLD draws on the "Character" layer; everything
		// else uses "Default".
		if (Type != LAND_OBJECT_TYPE.COLD && MapController.Instance.CurrentMap == MapController.MAP_NAME.TEMPLE)
		{
			BlinkSprite.sortingLayerName = "Character";
		}
		else
		{
			BlinkSprite.sortingLayerName = "Default";
		}
	}

	public void Dissapear()
	{
		GetComponent<Animator>().SetTrigger("reset");
		// Parked off screen instead of deactivated, so Update keeps running and any blink state
		// stays as it was.
		transform.position = new Vector3(2000, 2000, 0);

	}

	public void Blink()
	{
		isBlinking = true;
	}

	void Update()
	{
		if (isBlinking)
		{
			// Steps 0.1 per frame, so one full pulse takes about 20 frames. The flag starts false,
			// so the first blink frame fades down from the alpha of 1 set by StepAtPosition.
			if (isBlinkingEffectIncreasing)
			{
				BlinkSprite.material.color = new Color(BlinkSprite.material.color.r, BlinkSprite.material.color.g, BlinkSprite.material.color.b, BlinkSprite.material.color.a + 0.1f);
				if (BlinkSprite.material.color.a >= 1) { isBlinkingEffectIncreasing = false; }
			}
			else
			{
				BlinkSprite.material.color = new Color(BlinkSprite.material.color.r, BlinkSprite.material.color.g, BlinkSprite.material.color.b, BlinkSprite.material.color.a - 0.1f);
				if (BlinkSprite.material.color.a <= 0) { isBlinkingEffectIncreasing = true; }
			}
		}
	}

	public enum LAND_OBJECT_TYPE
	{
		HEART, GOLD_SHROOM, POISON_SHROOM, SHIELD, COLD, CHEST, BOOST, STAR, FOOTBALL
	}
}
