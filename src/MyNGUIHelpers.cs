/*
 * Sets new start and end values on an NGUI colour, position or alpha tween, switching the
 * component off while the values change and back on afterwards. Unlike the StartTween helpers,
 * none of these touches the tween factor or the current value.
 */
using UnityEngine;

	public class MyNGUIHelpers
	{
		#region Tween Color

		public static void TweenColorStart(TweenColor tween, Color startColor, Color endColor)
		{
			tween.enabled = false;
			tween.from = startColor;
			tween.to = endColor;
			tween.enabled = true;
		}
		
		#endregion //Tween Color
		
		#region Tween Position
		
		public static void TweenPositionStart(TweenPosition tween, Vector3 startPos, Vector3 endPos)
		{
			tween.enabled = false;
			tween.from = startPos;
			tween.to = endPos;
			tween.enabled = true;
		}
	
		#endregion //TWeen Position
		
		#region Tween Alpha
		
		public static void TweenAlphaStart(TweenAlpha tween, float startAlpha, float endAlpha)
		{
			tween.enabled = false;
			tween.from = startAlpha;
			tween.to = endAlpha;
			tween.enabled = true;
		}
	
		#endregion // Tween Alpha
		
	}
