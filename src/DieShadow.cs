/*
 * Places a flat shadow for a die on the plane z = 2, shifted along the light's tilt and grown and
 * faded as the die moves from that plane. Awake turns the rotation of the light tagged DieLight
 * into two slopes once, and the die's LateUpdate calls UpdateShadow each frame to use them.
 */
using UnityEngine;

public class DieShadow : MonoBehaviour {
    const float kShadowLevelZ = 2.0f;
    const float kShadowGoneZ = 8.0f;
    const float kShadowScaleFull = 2.75f;
    const float kShadowScaleDiff = 3.0f;
    const float kShadowAlphaFull = 1.0f;

    MeshRenderer _imageShadow = null;
    Transform worldLightTransform = null;
    float _lightRotationX = 0;
    float _lightRotationY = 0;

    void Awake() {
        GameObject goLight = GameObject.FindGameObjectWithTag("DieLight");

        _imageShadow = gameObject.GetComponent<MeshRenderer>();
        if (_imageShadow == null) {
            Debug.LogWarning("Die shadow for '" + transform.parent.name + "' is NULL.");
            gameObject.SetActive(false);
            return;
        }

        worldLightTransform = goLight.transform;
        // Tangents of the light's yaw and negated pitch give the sideways shift per unit of depth;
        // later changes to the light's rotation are not picked up.
        _lightRotationX = Mathf.Tan(Mathf.Deg2Rad * worldLightTransform.localRotation.eulerAngles.y);
        _lightRotationY = Mathf.Tan(Mathf.Deg2Rad * -worldLightTransform.localRotation.eulerAngles.x);
    }

    public void UpdateShadow(Transform dieTransform) {
        if (worldLightTransform == null || dieTransform == null) {
            return;
        }
        // A die at z = -1 gives modZ = 3 - 2.2 = 0.8, so scaleMod = 0.1, scale 3.05 and alpha 0.9.
        float modZ = Mathf.Abs(dieTransform.position.z - kShadowLevelZ) - 2.2f;
        Vector3 pos;
        pos.x = (dieTransform.position.x + (_lightRotationX * modZ));
        pos.y = dieTransform.position.y + (_lightRotationY * modZ) + 0.5f;
        pos.z = kShadowLevelZ;
        transform.position = pos;

        var scaleMod = modZ / kShadowGoneZ;
        transform.localScale = new Vector3(kShadowScaleFull + (kShadowScaleDiff * scaleMod), kShadowScaleFull + (kShadowScaleDiff * scaleMod), 0);
        _imageShadow.material.SetColor("_TintColor", new Color(1, 1, 1, kShadowAlphaFull - (scaleMod * kShadowAlphaFull)));

        // Resets the rotation so the shadow stays flat whatever the parent die's rotation.
        transform.rotation = Quaternion.identity;
    }
}
