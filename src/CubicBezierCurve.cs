/*
 * Evaluates a cubic Bézier curve from endpoints p1, p2 and control points c1, c2.
 */
using UnityEngine;

	public class CubicBezierCurve {

		private Vector3 p1;
		private Vector3 c1;
		private Vector3 c2;
		private Vector3 p2;

		public CubicBezierCurve(Vector3 p1, Vector3 c1, Vector3 c2, Vector3 p2) {
			this.p1 = p1;
			this.c1 = c1;
			this.c2 = c2;
			this.p2 = p2;
		}

		/// <summary>
		/// At t=0.5 the weights are 1/8, 3/8, 3/8, 1/8; t is not clamped.
		/// </summary>
		public Vector3 get(float t) {
			float u = 1f - t;
			float tt = t * t;
			float uu = u * u;
			float uuu = uu * u;
			float ttt = tt * t;

			Vector3 p = uuu * p1;
			p += 3 * uu * t * c1;
			p += 3 * u * tt * c2;
			p += ttt * p2;
			return p;
		}

	}
