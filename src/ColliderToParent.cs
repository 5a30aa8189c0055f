using UnityEngine;

	// use this component in the child componest of a collider to send it's data to the parent object
	public class ColliderToParent : BaseMonoBehaviour {
		/// <summary>
		/// This must be assigned, since every handler calls SendMessage on it.
		/// </summary>
		public Transform parent;

		#region OnCollision

		public void OnCollisionEnter2D(Collision2D collision) {
			// DontRequireReceiver lets the parent leave out any handler; it gets the same method
			// names, so it can treat the child's contacts as its own.
			parent.SendMessage("OnCollisionEnter2D", collision, SendMessageOptions.DontRequireReceiver);
		}

		public void OnCollisionExit2D(Collision2D collision) {
			parent.SendMessage("OnCollisionExit2D", collision, SendMessageOptions.DontRequireReceiver);
		}

		#endregion

		#region OnTrigger

		public void OnTriggerEnter2D(Collider2D collider) {
			parent.SendMessage("OnTriggerEnter2D", collider, SendMessageOptions.DontRequireReceiver);
		}

		public void OnTriggerExit2D(Collider2D collider) {
			parent.SendMessage("OnTriggerExit2D", collider, SendMessageOptions.DontRequireReceiver);
		}

		#endregion
	}
