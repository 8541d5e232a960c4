// Stand-in for NGUI's widgets (UIWidget, UISprite, UILabel, UITexture) and UIPanel: rectangles with a size,
// a colour and an alpha, centred on their transform, in UI-camera pixels.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;

	// The widget's opacity, kept in color.a.
	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	/// <summary>
	/// Nothing is anchored here: sizes are set directly. What depends on the rectangle, the box
	/// collider on the same object, is refitted to it.
	/// </summary>
	public void ResetAndUpdateAnchors()
	{
		NGUITools.FitCollider(gameObject, width, height);
	}

	/// <summary>
	/// Snaps the widget onto whole pixels.
	/// </summary>
	public void MakePixelPerfect()
	{
		Vector3 position = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(position.x), Mathf.Round(position.y), Mathf.Round(position.z));
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	[SerializeField] private float fill = 1f;

	// How much of the texture is drawn, 0 to 1.
	public float fillAmount
	{
		get { return fill; }
		set { fill = Mathf.Clamp01(value); }
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public float width;
	public float height;

	/// <summary>
	/// Sets the panel's size; its centre (x, y) is not kept.
	/// </summary>
	public void SetRect(float x, float y, float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void ResetAndUpdateAnchors()
	{
		NGUITools.FitCollider(gameObject, width, height);
	}
}
