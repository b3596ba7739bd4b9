// Stand-in for Prime31's Game Center plugin: one achievement as Game Center reports it.
public class GameCenterAchievement
{
	public string identifier;
	public float percentComplete;
	public bool completed;
}
