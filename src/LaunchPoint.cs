/*
 * Marks its position in the editor with a 10-unit gizmo sphere.
 */
using UnityEngine;

public class LaunchPoint : MonoBehaviour
{
	public void OnDrawGizmos()
	{
		Gizmos.DrawSphere(transform.position, 10f);
	}
}
