/*
 * Declares one query reporting whether the implementer has finished.
 */
using UnityEngine;

public interface Finishable {
	bool IsFinished();
}
