// Stand-in for SpriteManager's PackedSprite: a sprite on a die face that carries a tint colour.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	public Color color = Color.white;

	public void SetColor(Color newColor)
	{
		color = newColor;
	}
}
