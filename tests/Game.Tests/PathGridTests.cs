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

	// An 11 by 11 grid, one unit apart, over x and z from -5 to 5, on its floor, as GameControl finds it.
	static PathGrid Grid()
	{
		GameObject gridObject = new GameObject("PathGrid");
		gridObject.transform.position = new Vector3(0, 1, 0);
		gridObject.transform.localScale = new Vector3(10, 1, 10);
		gridObject.AddComponent<MeshRenderer>();
		PathGrid pathGrid = gridObject.AddComponent<PathGrid>();
		pathGrid.gridSizeX = 11;
		pathGrid.gridSizeY = 11;
		Box("Floor", 8, new Vector3(0, -0.5f, 0), new Vector3(12, 1, 12)).tag = "Floor";
		return pathGrid;
	}

	[Fact]
	public void PathGoesRoundTheWallThroughTheOpenDoorOnly()
	{
		PathGrid pathGrid = Grid();
		// A wall across z = 0 from x = -5.5 to 2.5; the door fills the gap up to x = 5.5.
		Box("Wall", 9, new Vector3(-1.5f, 1, 0), new Vector3(8, 2, 0.5f));
		GameObject door = Box("Door", 9, new Vector3(4, 1, 0), new Vector3(3, 2, 0.5f));
		DynamicCollision doorNodes = door.AddComponent<DynamicCollision>();
		doorNodes.ignoreWallLayerFlag = true;
		GameObject.Find("PathGrid").GetComponent<PathGrid>().Init();

		Vector3 start = new Vector3(0, 0.35f, -3);
		Vector3 goal = new Vector3(0, 0.35f, 3);
		PathData path = new PathData();
		pathGrid.FindPath(ref path, start, goal);
		Assert.Empty(path.goalPath);

		// Opened as MazeDoor.Open does.
		doorNodes.collider.enabled = false;
		doorNodes.SetMyNodes(true);
		pathGrid.FindPath(ref path, start, goal);
		Assert.Equal(goal, path.goalPath[0]);
		Assert.Equal(start, path.goalPath[path.goalPath.Length - 1]);
		Assert.Contains(path.rawPathData, n => Mathf.Abs(n.myPos.z) < 0.1f);
		Assert.All(path.rawPathData, n => Assert.True(Mathf.Abs(n.myPos.z) > 0.1f || n.myPos.x > 2.5f));

		doorNodes.collider.enabled = true;
		doorNodes.SetMyNodes(false);
		pathGrid.FindPath(ref path, start, goal);
		Assert.Empty(path.goalPath);
	}

	[Fact]
	public void SmoothedPathKeepsTheCornerWhereDiagonalStepsTurnStraight()
	{
		PathGrid pathGrid = Grid();
		// A wall from the grid's near edge to z = 1.3; the path rounds its end in diagonal steps that turn to run along x.
		Box("Wall", 9, new Vector3(0, 1, -2.1f), new Vector3(0.6f, 2, 6.8f));
		pathGrid.Init();
		PathData path = new PathData();
		pathGrid.FindPath(ref path, new Vector3(-4, 0.35f, -4), new Vector3(4, 0.35f, 0));
		Assert.NotEmpty(path.goalPath);
		for (int i = 0; i < path.goalPath.Length - 1; i++)
			Assert.False(Physics.Linecast(path.goalPath[i], path.goalPath[i + 1], 1 << 9), path.goalPath[i] + " to " + path.goalPath[i + 1]);
	}
}
