/*
 * Runs the box outline pipeline on a mesh collider's vertices instead of eight box corners,
 * reading the mesh before building the point array.
 */
using UnityEngine;

public class OccluderMesh : OccluderBox
{
	// **** private variables ****
	Mesh collisionMesh;

	void Start()
	{
		MeshCollider meshCollider = GetComponent<MeshCollider>();
		collisionMesh = meshCollider.sharedMesh;
		myBounds = meshCollider.bounds;

		CreateColliderPointArray();
		CreateVectorArray();
		CreateNormalsList();
	}

	protected override void CreateColliderPointArray()
	{
		/// copy collision mesh array
		colliderPoints = collisionMesh.vertices;
	}

}
