/*
 * A list button for one die type: a click plays a sound and asks the DiceController found by its
 * tag to add a die of the stored type.
 */
using UnityEngine;

public class AddDieListItem : MonoBehaviour
{
    // Data
    private DieType typeRepresented;
    public DieTypeImageView imageDieView;

    // -------------------------------------------
    public void LoadDieType(DieType toLoadType)
    {
        typeRepresented = toLoadType;
        imageDieView.LoadModel(toLoadType);
    }
	
	// -------------------------------------------
	void OnClick()
	{
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.AddDice_DieAdded);
		GameObject.FindGameObjectWithTag(DiceController.kTag).GetComponent<DiceController>().AddDieOfType(typeRepresented);
	}
}
