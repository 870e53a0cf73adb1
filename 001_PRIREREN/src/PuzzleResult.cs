/// <summary>
/// What a whole puzzle earned; each rule manager's result adds its own outcome.
/// </summary>
public class PuzzleResult
{
	int _score;

	public int Score
	{
		get { return _score; }
		set { _score = value; }
	}
}
