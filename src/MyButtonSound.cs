/*
 * Plays the chosen sound effect each time NGUI sends this object OnClick.
 */
using UnityEngine;

public class MyButtonSound : MonoBehaviour {

	public AudioController.SoundEffect effectToPlay;

	void OnClick() {

		AudioController.Instance.PlaySFx(this.effectToPlay);
	}
}
