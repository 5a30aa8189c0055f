/*
 * Forwards 2D collision and trigger enter and exit events to the parent Transform, calling the one
 * method named by functionName for all four.
 */
using UnityEngine;

	/// <summary>
	/// Relays collisions to the parent but calls a specified function.
	/// </summary>
	public class ColliderToParentFunction : BaseMonoBehaviour {
		public Transform parent;
		public string functionName;

		#region OnCollision

		public void OnCollisionEnter2D(Collision2D collision) {
			// Enter and exit send the same message, so the receiver cannot tell them apart;
			// DontRequireReceiver keeps a missing method silent.
			parent.SendMessage(functionName, collision , SendMessageOptions.DontRequireReceiver);
		}

		public void OnCollisionExit2D(Collision2D collision) {
			parent.SendMessage(functionName, collision, SendMessageOptions.DontRequireReceiver);
		}

		#endregion

		#region OnTrigger

		public void OnTriggerEnter2D(Collider2D collider) {
			parent.SendMessage(functionName, collider, SendMessageOptions.DontRequireReceiver);
		}

		public void OnTriggerExit2D(Collider2D collider) {
			parent.SendMessage(functionName, collider, SendMessageOptions.DontRequireReceiver);
		}

		#endregion
	}
