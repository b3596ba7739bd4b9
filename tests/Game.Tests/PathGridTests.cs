using UnityEngine;
using Xunit;

public class PathGridTests : EngineTest
{
	static GameObject Box(string name, int layer, Vector3 position, Vector3 scale)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = position;
		go.transform.localScale = scale;
		go.AddComponent<BoxCollider>();
		return go;
	}

	[Fact]
	public void PathGoesRoundTheWallThroughTheOpenDoorOnly()
	{
		// An 11 by 11 grid, one unit apart, over x and z from -5 to 5, as GameControl finds it.
		GameObject gridObject = new GameObject("PathGrid");
		gridObject.transform.position = new Vector3(0, 1, 0);
		gridObject.transform.localScale = new Vector3(10, 1, 10);
		gridObject.AddComponent<MeshRenderer>();
		PathGrid pathGrid = gridObject.AddComponent<PathGrid>();
		pathGrid.gridSizeX = 11;
		pathGrid.gridSizeY = 11;
		// The floor's top face is at y = 0: centre -0.5, height 1.
		Box("Floor", 8, new Vector3(0, -0.5f, 0), new Vector3(12, 1, 12)).tag = "Floor";
		// A wall across z = 0 from x = -5.5 to 2.5; the door fills the gap up to x = 5.5.
		Box("Wall", 9, new Vector3(-1.5f, 1, 0), new Vector3(8, 2, 0.5f));
		GameObject door = Box("Door", 9, new Vector3(4, 1, 0), new Vector3(3, 2, 0.5f));
		DynamicCollision doorNodes = door.AddComponent<DynamicCollision>();
		doorNodes.ignoreWallLayerFlag = true;
		GameObject.Find("PathGrid").GetComponent<PathGrid>().Init();

		// Start and goal lie three nodes either side of the wall at z = 0.
		Vector3 start = new Vector3(0, 0.35f, -3);
		Vector3 goal = new Vector3(0, 0.35f, 3);
		PathData path = new PathData();
		pathGrid.FindPath(ref path, start, goal);
		// While the door is shut, no node on z = 0 is open, so no path is found.
		Assert.Empty(path.goalPath);

		// Opened as MazeDoor.Open does.
		doorNodes.collider.enabled = false;
		doorNodes.SetMyNodes(true);
		pathGrid.FindPath(ref path, start, goal);
		// goalPath runs from the goal back to the start.
		Assert.Equal(goal, path.goalPath[0]);
		Assert.Equal(start, path.goalPath[path.goalPath.Length - 1]);
		// The path must cross z = 0, and only where x > 2.5, which is the doorway.
		Assert.Contains(path.rawPathData, n => Mathf.Abs(n.myPos.z) < 0.1f);
		Assert.All(path.rawPathData, n => Assert.True(Mathf.Abs(n.myPos.z) > 0.1f || n.myPos.x > 2.5f));

		// Shutting the door again takes its nodes out, so the path fails once more.
		doorNodes.collider.enabled = true;
		doorNodes.SetMyNodes(false);
		pathGrid.FindPath(ref path, start, goal);
		Assert.Empty(path.goalPath);
	}
}
