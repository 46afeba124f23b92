/*
 * Centre maps the mesh's vertex centre into world space, or gives the world origin when there is
 * no MeshFilter, and the editor draws a red sphere there.
 */
using UnityEngine;
using System.Collections.Generic;

public class Target : MonoBehaviour {

	public List<ConditionalBehavior> behaviors;

	public AnimatedActor animatedActor;
	public bool solid;
	public bool under;

	public Vector3 Centre {

		get{		
			MeshFilter meshFilter = GetComponent<MeshFilter>();	
			if(meshFilter != null){
				return transform.TransformPoint(meshFilter.CentreOfVerts());	
			} else {
				return Vector3.zero;
			}
		}
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(Centre, 5f);
	}
}
