/*
   This class handles the behavior of the attached die and interaction with the world via colliders
   Parentage
    DieBase:MonoBehavior
*/
using System.Collections;
using UnityEngine;

/// <summary>
/// Physics state machine for one die: Roll throws it, FixedUpdate watches its speed and ground
/// contact until AtRest settles it, and PickedUp and Dropped handle dragging. Each arrival at rest
/// reads the top face through DetermineSideUp and fires resultChanged. Type, state and pose persist
/// in PlayerPrefs under a prefix chosen by the caller.
/// </summary>
public class DieBase : MonoBehaviour {
    private const int groundLayer = 11;
    /* Constants for die to die radius size */
    private const float kD2DGrowShrinkSpeed = 0.1f;
    /// <summary>
    /// Overwritten in Start with the collider's authored radius; the die-to-die sphere returns to
    /// this size at rest, on a roll and on pickup.
    /// </summary>
    private float fullColliderSize = 1.75f;
    /// <summary>
    /// Compared against myVelocity, which is a sum of squared linear and angular speeds, not a
    /// plain speed.
    /// </summary>
    private const float kD2DShrinkVelocity = 0.25f;
    /* Constants for rest timer and drag/mass adjustments */
    private const float kNormalMass = 1.0f;
    private const float kGroundDrag = 10.0f;
    private const float kGroundAngDrag = 10.0f;
    private const float kNormalDrag = 0.05f;
    private const float kNormalAngDrag = 1.0f;
    private const float kShrinkColliderMax = 0.1f;
    private const float kOnGroundDropMaxTime = 0.25f;
    private const float kOnGroundMaxTime = 1.0f;
    private const float kOffGroundMaxTime = 0.05f;
    private const float kRestMass = 1.2f;
    private const float kRestDuration = 0.5f;
    private const float kRestDropDuration = 0.05f;
    private const float kRestVelocity = 0.025f;
    private const float kDestroyDuration = 0.2f;

    /* Save/Load PlayerPrefs keys/constants */
    private const string kSaveType = "_DieSaveType";
    /// <summary>
    /// Each key is appended to the prefix passed to Save and Load, so a distinct prefix per die
    /// keeps saved dice apart.
    /// </summary>
    private const string kSaveState = "_DieSaveState";

    private const string kSavePosX = "_DieSavePosX";
    private const string kSavePosY = "_DieSavePosY";
    private const string kSavePosZ = "_DieSavePosZ";

    private const string kSaveRotX = "_DieSaveRotX";
    private const string kSaveRotY = "_DieSaveRotY";
    private const string kSaveRotZ = "_DieSaveRotZ";
    private const string kSaveRotW = "_DieSaveRotW";

    public enum DieState {
        Rolling,
        Rest,
        PickedUp,
        Dropping,
        Appearing,
        Destroying
    }

    public DieState curState = DieState.Rolling;
    public DieType dieType = DieType.INVALID;
    public GameObject parentSelectionRing = null;
    public SphereCollider dieToDieCollider = null;
    public Color32 dieColor;

    /* Delegate used to alert listeners that the result has changed */
    public delegate void DieDelegate(DieBase originObj);
    /// <summary>
    /// World z recorded at pickup; a drop ends once the die passes it again. It stays -1 until the
    /// first pickup.
    /// </summary>
    private float dropResultZPos = -1f;
    private Camera diceCamera;
    private float myVelocity = 0.0f;
    public DieShadow shadowing = null;
    public bool onGround = false;

    /// <summary>
    /// A value of -1 means "not started"; the code tests these with &gt; 0 or &lt; 0.
    /// </summary>
    private float onGroundStartTimestamp = -1f;
    private float offGroundStartTimestamp = -1f;
    
    [SerializeField]
    protected bool isSelected = false;
    /// <summary>
    /// Time the die first fell below kRestVelocity while on the ground, or -1.
    /// </summary>
    protected float restTimeStart = -1f;
    protected DieSide sideUp = null;
    /// <summary>
    /// Set when CoroutineRotateToSide finishes, so RotateToSide can skip a face whose value is
    /// already up; Roll clears it.
    /// </summary>
    private bool isOrientated = false;
    private static DieDelegate br;
    private System.Collections.Generic.List<DieSide> dieSides = new System.Collections.Generic.List<DieSide>();

    /// <summary>
    /// Starts with an empty handler so DetermineSideUp can invoke the event without a null check.
    /// </summary>
    public event DieDelegate resultChanged = (DieBase a) => {
        return;
    };

    public bool Selected {
        get { return isSelected; }
        set { SetSelected(value); }
    }

    public DieSide Result {
        get { return sideUp; }
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the die's own list.
    /// </summary>
    public System.Collections.Generic.List<DieSide> Sides {
        get { return new System.Collections.Generic.List<DieSide>(dieSides); }
    }

    void Start() {
        fullColliderSize = dieToDieCollider.radius;
        diceCamera = Camera.main;
        SetSelected(false);
        curState = DieState.Rolling;

        // The true argument also collects sides on inactive children.
        var newSides = GetComponentsInChildren<DieSide>(true);
        dieSides.Clear();
        dieSides.AddRange(newSides);
        SetVertexColors();
    }

    private void OnDestroy() {
        resultChanged = null;
    }

    /// <summary>
    /// Runs after physics and animation, so the shadow follows the die's final pose for the frame.
    /// </summary>
    void LateUpdate() {
        if (shadowing != null && shadowing.gameObject.activeInHierarchy) {
            shadowing.UpdateShadow(this.transform);
        }
    }

    void FixedUpdate() {
        switch (curState) {
            case DieState.Rolling:
                // Phase one: no rest timer yet, or off the ground. While slow, the die-to-die
                // sphere shrinks by 0.1 per second down to 0.1; with a 0.02 s step that is 0.002
                // per step, so shrinking from 1.75 takes 825 steps, about 16.5 s.
                if ((!onGround)||(restTimeStart<0)) {
                    if (myVelocity < kD2DShrinkVelocity) {
                        dieToDieCollider.radius -= Time.deltaTime * kD2DGrowShrinkSpeed;
                        if (dieToDieCollider.radius < kShrinkColliderMax) {
                            dieToDieCollider.radius = kShrinkColliderMax;
                            
                            // Once fully shrunk, a die that has been off the ground for over 0.05
                            // s is marked grounded; because offGroundStartTimestamp starts at -1,
                            // a die that never left the trigger passes this test at once.
                            if ((!onGround)&&(Time.time - offGroundStartTimestamp > kOffGroundMaxTime)) {
                                onGround = true;
                                onGroundStartTimestamp = Time.time;
                                offGroundStartTimestamp = -1;
                            }
                        }
                    }
                }
                else if ((onGround)) {
                    
                    // Phase two, reached only on the ground with a rest timer running: the die
                    // rests after 0.5 s of low speed or 1 s on the ground. E.g. landing at 3.0 and
                    // slowing at 3.2 gives rest near 3.7, while any speed-up clears the timer and
                    // returns the die to phase one.
                    if (((restTimeStart>0) && (Time.time - restTimeStart > kRestDuration))||((onGroundStartTimestamp>0) && (Time.time - onGroundStartTimestamp > kOnGroundMaxTime))) {
                        AtRest();        
                    }
                }
                // Runs after the checks above, so a timer it starts or clears is first seen on the
                // next step.
                UpdateVelocity();
                break;
            case DieState.Dropping:
                // The drop ends when z exceeds the pickup depth: the die is moved back to that
                // depth and settled.
                if (this.transform.position.z > dropResultZPos) {
                    GetComponent<Rigidbody>().MovePosition(new Vector3(this.transform.position.x, this.transform.position.y, dropResultZPos));
                    // For a pickup depth above -1, transform z is also set directly to -1.
                    if (dropResultZPos > -1f) {
                        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -1f);
                    }
                    AtRest();
                } else {
                    dieToDieCollider.radius -= Time.deltaTime * kD2DGrowShrinkSpeed;
                    if (dieToDieCollider.radius < kShrinkColliderMax) {
                        dieToDieCollider.radius = kShrinkColliderMax;
                    }
                }
                break;
            case DieState.Rest:
                // At rest the sphere grows back toward full size, and leftover velocity is cut by
                // 9 × deltaTime each step, about 18% at a 0.02 s step.
                if (dieToDieCollider.radius < fullColliderSize) {
                    dieToDieCollider.radius += Time.deltaTime * kD2DGrowShrinkSpeed;
                }
                GetComponent<Rigidbody>().velocity -= GetComponent<Rigidbody>().velocity * Time.deltaTime * 9f;
                break;
        }

        // Runs in every state while the die is selected: the ring turns to face the camera and is
        // offset from the die by (0,0,-0.6) passed through the ring's inverse rotation.
        if (isSelected && parentSelectionRing != null) {
            parentSelectionRing.transform.LookAt(diceCamera.transform.position);
            var pos = parentSelectionRing.transform.InverseTransformDirection(new Vector3(0, 0, -0.6f));
            parentSelectionRing.transform.position = this.transform.position + pos;
        }
    }

    void OnCollisionEnter(Collision other) {
        if ((curState != DieState.Rolling) && (curState != DieState.Dropping)) {
            return;
        }
        // Another die is recognised by sharing this object's tag. The int overload of Random.Range
        // excludes its maximum, so each of the three die clips, or the two wall clips, is equally
        // likely.
        if (other.gameObject.tag == this.gameObject.tag) {
            switch (Random.Range(0, 3)) {
                case 0:
                    AudioController.Instance.PlaySFx(AudioController.SoundEffect.Physics_DieToDie1);
                    break;
                case 1:
                    AudioController.Instance.PlaySFx(AudioController.SoundEffect.Physics_DieToDie2);
                    break;
                case 2:
                    AudioController.Instance.PlaySFx(AudioController.SoundEffect.Physics_DieToDie3);
                    break;
            }
        } else if (other.gameObject.tag == "Wall") {
            switch (Random.Range(0, 2)) {
                case 0:
                    AudioController.Instance.PlaySFx(AudioController.SoundEffect.Physics_DieToWall1);
                    break;
                case 1:
                    AudioController.Instance.PlaySFx(AudioController.SoundEffect.Physics_DieToWall2);
                    break;
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        // Entering or leaving the ground trigger swaps which of the two timestamps is live.
        if (other.gameObject.tag == "GroundTrigger") {
            onGround = true;
            onGroundStartTimestamp = Time.time;
            offGroundStartTimestamp = -1f;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "GroundTrigger") {
            onGround = false;
            onGroundStartTimestamp = -1f;
            offGroundStartTimestamp = Time.time;
        }
    }

    /// <summary>
    /// The Selected setter routes here, so the flag and the ring's visibility change together; the
    /// ring animation restarts on each select.
    /// </summary>
    public void SetSelected(bool willBeSelected) {
        isSelected = willBeSelected;
        if (parentSelectionRing != null) {
            NGUITools.SetActive(parentSelectionRing.gameObject, willBeSelected);
            if (willBeSelected) {
                parentSelectionRing.GetComponent<Animation>().Play("SelectionAnimation");
            }
        }
    }

    public void DestroyDie(Material destroyMaterial) {
        // Requires a shadow. Destroying has no FixedUpdate case, so settling and collider resizing
        // stop for this die.
        NGUITools.SetActive(shadowing.gameObject, false);
        GetComponent<Renderer>().material = destroyMaterial;
        Selected = false;
        curState = DieState.Destroying;
    }

    public void SetSidesAlpha(float alphaVal) {
        foreach (var toSetAlpha in dieSides) {
            toSetAlpha.SetAlpha(alphaVal);
        }
    }

    public void DebugRotateToRandomSide() {
        RotateToSide(dieSides[Random.Range(0, dieSides.Count)]);
    }

    public void RotateToSide(DieSide toRotateTo) {
        // Only a die at rest rotates, and a face whose value equals the one already shown after an
        // earlier orientation is skipped.
        if (curState != DieState.Rest) {
            return;
        }

        if (dieSides.Count <= 0) {
            return;
        }

        if (isOrientated && sideUp.ValueEquals(toRotateTo)) {
            return;
        }

        // Stopped and started by name, so a new request cancels one in flight and only one
        // rotation runs at a time.
        StopCoroutine("CoroutineRotateToSide");
        StartCoroutine("CoroutineRotateToSide", toRotateTo);
    }

    IEnumerator CoroutineRotateToSide(DieSide toRotateTo) {
        float startAnim = Time.time;
        // Motion stays frozen for the whole animation; the rest constraints come back at the end.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

        DieSide resultToSpinTo = null;
        // Matched by reference, not by face value.
        foreach (var toCompare in dieSides) {
            if (toCompare == toRotateTo) {
                resultToSpinTo = toCompare;
                break;
            }
        }

        if (resultToSpinTo == null) {
            Debug.Log("DieBase.RotateToSide() - Unable to find side to rotate to: " + resultToSpinTo);
            yield break;
        }

        float percent = (Time.time - startAnim) / kRestDuration;
        var startRot = transform.rotation;
        this.GetComponent<Rigidbody>().MoveRotation(Quaternion.identity);
        // Applying the inverse of the side's local rotation to the die gives that side a world
        // rotation of identity.
        var endRot = Quaternion.Inverse(resultToSpinTo.transform.localRotation);
        // Slerps from the starting pose over kRestDuration (0.5 s), driven by elapsed time rather
        // than frame count, then snaps to the end pose and rereads the top face.
        while (percent < 1) {
            var rot = Quaternion.Slerp(startRot, endRot, percent);
            this.GetComponent<Rigidbody>().MoveRotation(rot);
            yield return null;
            percent = (Time.time - startAnim) / kRestDuration;
        }
        this.GetComponent<Rigidbody>().MoveRotation(endRot);
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        isOrientated = true;
        DetermineSideUp();
    }

    public void Roll(Vector3 direction) {
        // Cancels any face rotation and resets the rest and ground tracking, so settling starts
        // again from phase one.
        StopCoroutine("CoroutineRotateToSide");
        curState = DieState.Rolling;
        restTimeStart = -1;
        onGroundStartTimestamp = -1;
        onGround = false;
        dieToDieCollider.radius = fullColliderSize;
        GetComponent<Rigidbody>().mass = kNormalMass;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        GetComponent<Rigidbody>().velocity = new Vector3();
        sideUp = null;
        isOrientated = false;
        Vector3 forceAdding = new Vector3();
        forceAdding.z = Random.Range(-150, -200);
        direction.Normalize();
        // The x and y velocity changes each have a size of 80 to 100 with a random sign;
        // ForceMode.VelocityChange ignores mass.
        forceAdding.x = GetRandomPositiveOrNegativeRangeValueAtLeast(80f, 20);
        forceAdding.y = GetRandomPositiveOrNegativeRangeValueAtLeast(80f, 20);
        GetComponent<Rigidbody>().AddForce(forceAdding, ForceMode.VelocityChange);

        // Random starting orientation, then a spin about a random axis (each component 1 to 3 in
        // size before normalising) with a magnitude of 60 to 100.
        transform.rotation = Quaternion.Euler(new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)));
        forceAdding.x = GetRandomPositiveOrNegativeRangeValueAtLeast(1f,2f);
        forceAdding.y = GetRandomPositiveOrNegativeRangeValueAtLeast(1f,2f);
        forceAdding.z = GetRandomPositiveOrNegativeRangeValueAtLeast(1f,2f);
        forceAdding.Normalize();
        forceAdding = forceAdding*(GetRandomPositiveOrNegativeRangeValueAtLeast(60f,40f));
        GetComponent<Rigidbody>().AddTorque(forceAdding, ForceMode.VelocityChange);

        // AtRest turns the collider off, so it is turned back on for rolling.
        GetComponent<Collider>().enabled = true;
    }

    /* Derived methods can only set to another DieState through this method */
    public void PickedUp() {
        // Repeated calls while held do nothing, so the recorded drop depth is kept.
        if (curState == DieState.PickedUp) {
            return;
        }
        curState = DieState.PickedUp;
        onGround = false;
        dropResultZPos = this.transform.position.z;
        restTimeStart = -1;
        dieToDieCollider.radius = fullColliderSize;
        GetComponent<Rigidbody>().mass = kNormalMass;
        GetComponent<Rigidbody>().velocity = new Vector3();
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
    }

    public void Dropped(Vector3 throwVector) {
        // Only a held die can be dropped; it gets the throw velocity with gravity back on, and
        // FixedUpdate ends the drop.
        if (curState != DieState.PickedUp) {
            return;
        }
        curState = DieState.Dropping;
        GetComponent<Rigidbody>().mass = kRestMass;
        GetComponent<Rigidbody>().velocity = throwVector;
        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
    }

    /* Called by our FixedUpdate(), so we require the implementors to invoke this method */
    protected void AtRest() {
        // Zeroes motion, disables the main collider, locks z and rotation, then picks the top
        // face, which fires resultChanged.
        curState = DieState.Rest;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<Collider>().enabled = false;
        onGroundStartTimestamp = -1;
        restTimeStart = -1;
        GetComponent<Rigidbody>().mass = kRestMass;
        GetComponent<Rigidbody>().drag = kNormalDrag;
        GetComponent<Rigidbody>().angularDrag = kNormalAngDrag;
        GetComponent<Rigidbody>().constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation);
        DetermineSideUp();
    }

    public void Load(string diePrefix) {
        // Missing keys fall back to the INVALID type and the Rolling state; Enum.Parse throws on a
        // stored name that does not match any enum value.
        dieType = (DieType)System.Enum.Parse(typeof(DieType), PlayerPrefs.GetString(diePrefix + kSaveType, DieType.INVALID.ToString()));

        curState = (DieState)System.Enum.Parse(typeof(DieState), PlayerPrefs.GetString(diePrefix + kSaveState, DieState.Rolling.ToString()));
        // Replays the saved state through its entry method. Dropping is first set to PickedUp so
        // that Dropped's guard passes, and both then drop with zero velocity; Rest settles at
        // once; Rolling gets a fresh random throw. Appearing and Destroying only set the state.
        switch (curState) {
            case DieState.Dropping:
                curState = DieState.PickedUp;
                Dropped(new Vector3());
                break;
            case DieState.PickedUp:
                Dropped(new Vector3());
                break;
            case DieState.Rest:
                AtRest();
                break;
            case DieState.Rolling:
                Roll(new Vector3());
                break;    
        }

        Vector3 pos = new Vector3();
        pos.x = PlayerPrefs.GetFloat(diePrefix + kSavePosX, 0f);
        pos.y = PlayerPrefs.GetFloat(diePrefix + kSavePosY, 0f);
        pos.z = PlayerPrefs.GetFloat(diePrefix + kSavePosZ, 0f);
        // Position is restored after the state calls, with 0 for any missing axis.
        GetComponent<Rigidbody>().MovePosition(pos);

        var rot = new Quaternion(PlayerPrefs.GetFloat(diePrefix + kSaveRotX), PlayerPrefs.GetFloat(diePrefix + kSaveRotY), PlayerPrefs.GetFloat(diePrefix + kSaveRotZ), PlayerPrefs.GetFloat(diePrefix + kSaveRotW));
        this.transform.localRotation = rot;
    }

    /// <summary>
    /// Saves world position but local rotation, and Load reads them back the same way; nothing here
    /// calls PlayerPrefs.Save.
    /// </summary>
    public void Save(string diePrefix) {
        PlayerPrefs.SetString(diePrefix + kSaveType, dieType.ToString());
        PlayerPrefs.SetString(diePrefix + kSaveState, curState.ToString());

        var pos = this.transform.position;
        PlayerPrefs.SetFloat(diePrefix + kSavePosX, pos.x);
        PlayerPrefs.SetFloat(diePrefix + kSavePosY, pos.y);
        PlayerPrefs.SetFloat(diePrefix + kSavePosZ, pos.z);

        var rot = this.transform.localRotation;
        PlayerPrefs.SetFloat(diePrefix + kSaveRotX, rot.x);
        PlayerPrefs.SetFloat(diePrefix + kSaveRotY, rot.y);
        PlayerPrefs.SetFloat(diePrefix + kSaveRotZ, rot.z);
        PlayerPrefs.SetFloat(diePrefix + kSaveRotW, rot.w);
    }

    /// <summary>
    /// Draws r in [-range, range] and pushes it away from zero by atLeast, so its size lies in
    /// [atLeast, atLeast + range]. E.g. with atLeast 80 and range 20, r = -5 gives -85 and r = 12
    /// gives 92.
    /// </summary>
    protected float GetRandomPositiveOrNegativeRangeValueAtLeast(float atLeast, float range) {
        float randomValue = Random.Range(-range, range);
        if (randomValue < 0f) {
            randomValue -= atLeast;
        } else {
            randomValue += atLeast;
        }
        return randomValue;
    }

    protected void SetVertexColors() {
        MeshFilter filter = gameObject.GetComponent<MeshFilter>();
        // MeshFilter.mesh gives this object its own mesh instance, so painting it leaves any
        // shared mesh untouched.
        Mesh mesh = filter.mesh;
        Color32[] colors = mesh.colors32;
        // A mesh without vertex colors returns an empty array, so a full-length one is allocated.
        if (colors.Length != mesh.vertexCount) {
            colors = new Color32[mesh.vertexCount];
        }
        for (int i = 0; i < colors.Length; i++) {
            colors[i] = dieColor;
        }
        mesh.colors32 = colors;
    }

    protected void UpdateVelocity() {
        // Squared speeds are summed: linear 0.1 and angular 0.1 give 0.02, below 0.025, which
        // starts the rest timer if the die is on the ground.
        myVelocity = this.GetComponent<Rigidbody>().velocity.sqrMagnitude + this.GetComponent<Rigidbody>().angularVelocity.sqrMagnitude;
        if (myVelocity < kRestVelocity) {
            // Only the first slow step sets the timer; any faster step clears it.
            if (onGround && restTimeStart < 0 ) {
                restTimeStart = Time.time;
            }
        } else {
            restTimeStart = -1;
        }
    }

    protected void DetermineSideUp() {
        // World +z counts as up. The side scoring highest wins, and a tie goes to the earlier side
        // in the list.
        var up = new Vector3(0f, 0f, 1.0f);
        float best = float.MinValue;
        float temp = float.MinValue;
        sideUp = null;
        foreach (var side in dieSides) {
            temp = side.GetFaceResultValue(up);
            if (temp > best) {
                sideUp = side;
                best = temp;
            }
        }
        // With no sides, sideUp stays null and no event fires.
        if (sideUp != null) {
            resultChanged(this);
        }
    }
}
