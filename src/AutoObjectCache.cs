/*
 * Gets instances of the prefab from AutoCachedObject.InstantiateCached and hands them back through
 * Release.
 */
using UnityEngine;

	public class AutoObjectCache : BaseMonoBehaviour {
		public AutoCachedObject prefab;
		
		public void allocate(int n) {

		}

		/// <summary>
		/// The cast uses as, so a mismatched type gives null.
		/// </summary>
		public T getObject<T>() where T : AutoCachedObject {
			return AutoCachedObject.InstantiateCached<AutoCachedObject>(prefab) as T;
		}

		public AutoCachedObject getObject() {
			return AutoCachedObject.InstantiateCached<AutoCachedObject>(prefab);
		}

		public void release(AutoCachedObject obj) {
			obj.Release();
		}
	}
