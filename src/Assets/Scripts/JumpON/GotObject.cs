/*
 * Swaps the sprite on this object's SpriteRenderer to one of seven assigned sprites, with one
 * method per kind of collected item.
 */
using UnityEngine;

public class GotObject : MonoBehaviour {
	
	public Sprite sprite_coin;
	public Sprite sprite_heart;
	public Sprite sprite_star;
	public Sprite sprite_mushroom;
	public Sprite sprite_cold;
	public Sprite sprite_fire;
	public Sprite sprite_billete;

	private SpriteRenderer _sr;
	/// <summary>
	/// Looks up the renderer on first use and caches it, so later calls skip GetComponent.
	/// </summary>
	private SpriteRenderer sr
	{
		get
		{
			if (_sr == null)
			{
				_sr = GetComponent<SpriteRenderer>();
			}
			return _sr;
		}
	}

	/// <summary>
	/// A billete shows its own sprite instead of the coin sprite.
	/// </summary>
	public void MakeCoin(bool isBillete = false)
	{
		if (isBillete)
		{
			sr.sprite = sprite_billete;
		}
		else
		{
			sr.sprite = sprite_coin;
		}
	}

	public void MakeHeart()
	{
		sr.sprite = sprite_heart;
	}

	public void MakeMushroom()
	{
		sr.sprite = sprite_mushroom;
	}

	public void MakeStar()
	{
		sr.sprite = sprite_star;
	}

	public void MakeCold()
	{
		sr.sprite = sprite_cold;
	}

	public void MakeFire()
	{
		sr.sprite = sprite_fire;
	}
}
