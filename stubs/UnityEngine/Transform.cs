// Stand-in for UnityEngine's Transform: local pose, parent and children, and world pose computed through
// the parent chain.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		// Stamps each change, so colliders know when what they computed from the chain is out of date.
		static int changeClock;
		[NonSerialized] int changedAt;
		Vector3 localPositionValue;
		Quaternion localRotationValue = Quaternion.identity;
		Vector3 localScaleValue = Vector3.one;

		public Vector3 localPosition
		{
			get => localPositionValue;
			set { localPositionValue = value; changedAt = ++changeClock; }
		}

		public Quaternion localRotation
		{
			get => localRotationValue;
			set { localRotationValue = value; changedAt = ++changeClock; }
		}

		public Vector3 localScale
		{
			get => localScaleValue;
			set { localScaleValue = value; changedAt = ++changeClock; }
		}

		internal static int Clock => changeClock;

		/// <summary>
		/// The stamp of the latest change of this transform or one above it.
		/// </summary>
		internal int LastChange
		{
			get
			{
				int last = changedAt;
				for (Transform node = parentTransform; node != null; node = node.parentTransform)
					last = Math.Max(last, node.changedAt);
				return last;
			}
		}

		public Transform parent
		{
			get => parentTransform;
			set => SetParent(value, true);
		}

		/// <summary>
		/// Moves this object under a new parent; with worldPositionStays its world pose stays as it was.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, parentTransform))
				return;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			changedAt = ++changeClock;
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				localScale = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
			}
			EngineHost.activeVersion++;
			EngineHost.RefreshActivation(this);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		/// <summary>
		/// The world scale, taken as the product of the local scales up the chain.
		/// </summary>
		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(localRotation) * (inParent - localPosition), localScale);
		}

		public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);

		/// <summary>
		/// Turns by the Euler angles about the object's own axes.
		/// </summary>
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
	}
}
