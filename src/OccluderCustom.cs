using UnityEngine;

public class OccluderCustom : OccluderBox
{
	// **** private variables ****
	private OccluderCustomVert[] customVertList;

	#if UNITY_EDITOR
	void OnDrawGizmos()
	{
		// required for editor to pre parse gizmos
		if (Application.isPlaying == true) return;

		customVertList = GetComponentsInChildren<OccluderCustomVert>();
		CreateVectorArray();

		Gizmos.color = Color.yellow;
		for (int i = 0; i < vertList.Length - 1; i++)
		{
			Gizmos.DrawLine(vertList[i], vertList[i + 1]);
		}

		Gizmos.DrawLine(vertList[vertList.Length - 1], vertList[0]);
	}
	#endif

	void Start()
	{
		customVertList = GetComponentsInChildren<OccluderCustomVert>();
		myBounds = collider.bounds;
		CreateVectorArray();
		CreateNormalsList();
	}

	void Update()
	{
		if (isDynamic == false) return;
		
		bool wasChanged = false;
		if (Verts3EqualFast(transform.position, position0) == false) wasChanged = true;
		if (transform.rotation != rotation0) wasChanged = true;

		if (wasChanged == true)
		{
			myBounds = collider.bounds;
			CreateVectorArray();
			CreateNormalsList();
		}

		position0 = transform.position;
		rotation0 = transform.rotation;
	}

	protected override void CreateVectorArray()
	{
		vertList = new Vector3[customVertList.Length];
		for (int i = 0; i < vertList.Length; i++)
		{
			vertList[i] = customVertList[i].transform.position;
		}
	}

}
