/*
 * Forwards each AnimationDone call to Done subscribers; Done starts non-null.
 */
using UnityEngine;

public class AnimationHandler : MonoBehaviour {

	public delegate void AnimationDoneHandler();
	public event AnimationDoneHandler Done = delegate { };

	public void AnimationDone() {
		
		Done();
	}
}
