using UnityEngine;

/// <summary>
/// Holds the transform that camera shake moves.
/// </summary>
public class Shaker : MonoBehaviour
{
	Transform target;

	public void setTarget(Transform target)
	{
		this.target = target;
	}
}
