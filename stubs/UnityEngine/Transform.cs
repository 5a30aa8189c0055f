// Stand-in for Unity's Transform: position, rotation about z and scale, local and through the
// parent chain. The game only turns about z, so a rotation is kept as one angle in degrees.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 localPos;
		float localAngle;
		Vector3 scale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 localEulerAngles
		{
			get { return new Vector3(0f, 0f, Mathf.Repeat(localAngle, 360f)); }
			set { localAngle = value.z; }
		}

		float angle { get { return localAngle + (parentTransform != null ? parentTransform.angle : 0f); } }

		public Quaternion rotation
		{
			get { return Quaternion.AboutZ(angle); }
			set { localAngle = value.angle - (parentTransform != null ? parentTransform.angle : 0f); }
		}

		public Vector3 position
		{
			get { return parentTransform != null ? parentTransform.TransformPoint(localPos) : localPos; }
			set { localPos = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 p = parentTransform != null ? parentTransform.lossyScale : Vector3.one;
				return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
			}
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 worldPos = position;
			float worldAngle = angle;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			// Only position and rotation are kept. localScale is left as it is, so the world scale
			// changes with the new parent, while Unity also adjusts localScale to keep the world
			// scale.
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = Quaternion.AboutZ(worldAngle);
			}
		}

		public void Rotate(Vector3 axis, float degrees)
		{
			localAngle += axis.z * degrees;
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPos + Turn(new Vector3(point.x * scale.x, point.y * scale.y, point.z * scale.z), localAngle);
			return parentTransform != null ? parentTransform.TransformPoint(p) : p;
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			if (parentTransform != null)
				point = parentTransform.InverseTransformPoint(point);
			Vector3 d = Turn(point - localPos, -localAngle);
			return new Vector3(d.x / scale.x, d.y / scale.y, d.z / scale.z);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return Turn(direction, angle);
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Vector3 origin = TransformPoint(Vector3.zero);
				return new Matrix4x4(TransformPoint(Vector3.right) - origin, TransformPoint(Vector3.up) - origin, origin);
			}
		}

		internal static Vector3 Turn(Vector3 v, float degrees)
		{
			float c = Mathf.Cos(degrees * Mathf.Deg2Rad), s = Mathf.Sin(degrees * Mathf.Deg2Rad);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}
	}
}
