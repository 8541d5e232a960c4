// The example's die prefabs: the faces of the 27 dice in one table, and one prefab built per type the
// way the game's die models are set up (DieBase, body, sides, shadow, selection ring, colliders).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class DiePrefabs
{
	// Faces are separated by '|', the results on one face by ' '. A result is TYPE or TYPE=VALUE
	// (value 1 when left out); EMPTY is a blank face.
	static readonly Dictionary<DieType, string> kFaces = new Dictionary<DieType, string>
	{
		{ DieType.Generic_D4, Numbers(4, 1, 1) },
		{ DieType.Generic_D6, Numbers(6, 1, 1) },
		{ DieType.Generic_D8, Numbers(8, 1, 1) },
		{ DieType.Generic_D10, Numbers(10, 1, 1) },
		{ DieType.Generic_D12, Numbers(12, 1, 1) },
		{ DieType.Generic_D20, Numbers(20, 1, 1) },
		{ DieType.Generic_D100, Numbers(10, 0, 10) },
		{ DieType.SWRPG_Boost, "EMPTY|EMPTY|SWRPG_Success|SWRPG_Success SWRPG_Advantage|SWRPG_Advantage SWRPG_Advantage|SWRPG_Advantage" },
		{ DieType.SWRPG_Setback, "EMPTY|EMPTY|SWRPG_Failure|SWRPG_Failure|SWRPG_Threat|SWRPG_Threat" },
		{ DieType.SWRPG_Ability, "EMPTY|SWRPG_Success|SWRPG_Success|SWRPG_Success SWRPG_Success|SWRPG_Advantage|SWRPG_Advantage|SWRPG_Success SWRPG_Advantage|SWRPG_Advantage SWRPG_Advantage" },
		{ DieType.SWRPG_Difficulty, "EMPTY|SWRPG_Failure|SWRPG_Failure SWRPG_Failure|SWRPG_Threat|SWRPG_Threat|SWRPG_Threat|SWRPG_Threat SWRPG_Threat|SWRPG_Failure SWRPG_Threat" },
		{ DieType.SWRPG_Proficiency, "EMPTY|SWRPG_Success|SWRPG_Success|SWRPG_Success SWRPG_Success|SWRPG_Success SWRPG_Success|SWRPG_Advantage|SWRPG_Success SWRPG_Advantage|SWRPG_Success SWRPG_Advantage|SWRPG_Success SWRPG_Advantage|SWRPG_Advantage SWRPG_Advantage|SWRPG_Advantage SWRPG_Advantage|SWRPG_CritSuccess" },
		{ DieType.SWRPG_Challenge, "EMPTY|SWRPG_Failure|SWRPG_Failure|SWRPG_Failure SWRPG_Failure|SWRPG_Failure SWRPG_Failure|SWRPG_Threat|SWRPG_Threat|SWRPG_Failure SWRPG_Threat|SWRPG_Failure SWRPG_Threat|SWRPG_Threat SWRPG_Threat|SWRPG_Threat SWRPG_Threat|SWRPG_CritFail" },
		{ DieType.SWRPG_Force, "SWRPG_ForceDark|SWRPG_ForceDark|SWRPG_ForceDark|SWRPG_ForceDark|SWRPG_ForceDark|SWRPG_ForceDark|SWRPG_ForceDark SWRPG_ForceDark|SWRPG_ForceLight|SWRPG_ForceLight|SWRPG_ForceLight SWRPG_ForceLight|SWRPG_ForceLight SWRPG_ForceLight|SWRPG_ForceLight SWRPG_ForceLight" },
		{ DieType.XWing_Attack, "XWING_Hit|XWING_Hit|XWING_Hit|XWING_CritHit|XWING_FocusAttack|XWING_FocusAttack|EMPTY|EMPTY" },
		{ DieType.XWing_Defense, "XWING_Miss|XWING_Miss|XWING_Miss|XWING_FocusDefense|XWING_FocusDefense|EMPTY|EMPTY|EMPTY" },
		{ DieType.ARM_Red, "ARM_Hit|ARM_Hit|ARM_Crit|ARM_Crit|ARM_Hit ARM_Hit|ARM_Accuracy|EMPTY|EMPTY" },
		{ DieType.ARM_Blue, "ARM_Hit|ARM_Hit|ARM_Hit|ARM_Hit|ARM_Crit|ARM_Crit|ARM_Accuracy|ARM_Accuracy" },
		{ DieType.ARM_Black, "ARM_Hit|ARM_Hit|ARM_Hit|ARM_Hit|ARM_Hit ARM_Crit|ARM_Hit ARM_Crit|EMPTY|EMPTY" },
		{ DieType.IA_Red, "IA_Damage|IA_Damage=2|IA_Damage=2|IA_Damage=2 IA_Surge|IA_Damage=3|IA_Damage=3" },
		{ DieType.IA_Blue, "IA_Accuracy=2 IA_Damage IA_Surge|IA_Accuracy=2 IA_Damage=2|IA_Accuracy=3 IA_Damage|IA_Accuracy=3 IA_Damage=2|IA_Accuracy=4 IA_Damage|IA_Accuracy=5 IA_Damage" },
		{ DieType.IA_Green, "IA_Accuracy IA_Surge|IA_Accuracy IA_Damage IA_Surge|IA_Accuracy=2 IA_Damage|IA_Accuracy IA_Damage=2|IA_Accuracy=2 IA_Damage=2|IA_Accuracy=3 IA_Damage=2" },
		{ DieType.IA_Yellow, "IA_Surge|IA_Damage IA_Surge|IA_Accuracy IA_Damage=2|IA_Accuracy IA_Surge|IA_Accuracy=2 IA_Damage|IA_Accuracy=2" },
		{ DieType.IA_Black, "IA_Block|IA_Block|IA_Block=2|IA_Block=2|IA_Block=3|IA_Evade" },
		{ DieType.IA_White, "EMPTY|IA_Block|IA_Evade|IA_Evade|IA_Block IA_Evade|IA_Dodge" },
		{ DieType.Rebellion_Red, "Rebellion_RedHit|Rebellion_RedHit|Rebellion_DirectHit|Rebellion_DirectHit|Rebellion_Sabers|EMPTY" },
		{ DieType.Rebellion_Black, "Rebellion_BlackHit|Rebellion_BlackHit|Rebellion_Sabers|Rebellion_Sabers|EMPTY|EMPTY" },
	};

	static string Numbers(int count, int first, int step)
	{
		return string.Join("|", Enumerable.Range(0, count).Select(i => "Number=" + (first + i * step)));
	}

	/// <summary>
	/// One die prefab under parent, at the spawn height. Its sides are spread evenly over the sphere;
	/// each side's forward points into the die, so the side facing the camera points along +z.
	/// </summary>
	public static GameObject Build(DieType type, GameObject parent, Material material, Material shadowMaterial)
	{
		GameObject die = Scene.Node(type.ToString(), parent, 0f, 0f, -20f);
		die.tag = "Die";
		die.AddComponent<MeshFilter>().mesh = Scene.CubeMesh();
		die.AddComponent<MeshRenderer>().material = material;
		die.AddComponent<Rigidbody>();
		die.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
		DieBase dieBase = die.AddComponent<DieBase>();
		dieBase.dieType = type;
		dieBase.dieColor = DiceDB.GetTintColorForDie(type);

		string[] faces = kFaces[type].Split('|');
		for (int i = 0; i < faces.Length; ++i)
		{
			Vector3 outward = FaceDirection(i, faces.Length);
			GameObject side = Scene.Node("Side" + (i + 1), die, outward.x, outward.y, outward.z);
			side.transform.localRotation = TurnForwardTo(-outward);
			side.AddComponent<PackedSprite>();
			side.AddComponent<DieSide>().results = ParseFace(faces[i]);
		}

		GameObject shadow = Scene.Node("Shadow", die);
		shadow.AddComponent<MeshRenderer>().material = shadowMaterial;
		dieBase.shadowing = shadow.AddComponent<DieShadow>();
		GameObject ring = Scene.Node("SelectionRing", die);
		ring.AddComponent<Animation>();
		dieBase.parentSelectionRing = ring;
		SphereCollider dieToDie = Scene.Node("DieToDie", die).AddComponent<SphereCollider>();
		dieToDie.radius = 1f;
		dieBase.dieToDieCollider = dieToDie;
		GameObject touch = Scene.Node("Touch", die);
		touch.layer = Scene.kDieTouchLayer;
		touch.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
		return die;
	}

	static List<DieResult> ParseFace(string face)
	{
		List<DieResult> results = new List<DieResult>();
		foreach (string result in face.Split(' '))
		{
			string[] parts = result.Split('=');
			DieResultType resultType = (DieResultType)System.Enum.Parse(typeof(DieResultType), parts[0]);
			results.Add(new DieResult(resultType, parts.Length > 1 ? int.Parse(parts[1]) : 1));
		}
		return results;
	}

	/// <summary>
	/// The index-th of count points spread evenly over the unit sphere (a Fibonacci sphere).
	/// </summary>
	static Vector3 FaceDirection(int index, int count)
	{
		float y = 1f - 2f * (index + 0.5f) / count;
		float radius = Mathf.Sqrt(1f - y * y);
		float angle = index * Mathf.PI * (3f - Mathf.Sqrt(5f));
		return new Vector3(Mathf.Cos(angle) * radius, y, Mathf.Sin(angle) * radius);
	}

	/// <summary>
	/// The shortest rotation that turns +z onto the unit vector direction.
	/// </summary>
	static Quaternion TurnForwardTo(Vector3 direction)
	{
		if (direction.z < -0.9999f)
		{
			return new Quaternion(1f, 0f, 0f, 0f);
		}
		// Axis +z x direction, half-angle form: (axis, 1 + cos) normalised.
		float x = -direction.y, y = direction.x, w = 1f + direction.z;
		float length = Mathf.Sqrt(x * x + y * y + w * w);
		return new Quaternion(x / length, y / length, 0f, w / length);
	}
}
