using UnityEngine;

/// <summary>
/// One point of the track route, added by LevelParser to each checkpoint object. Its number and
/// route come from the object's name: "name_12" is checkpoint 12 of the main route, and
/// "name_12_a" / "name_12_b" are checkpoint 12 of the two branches of a split (splitId 1 and 2).
/// LevelParser.setupCheckpoints links the points and sets their track direction.
/// </summary>
public class CheckPoint : MonoBehaviour
{
	/// <summary>
	/// Route position parsed from the name; 0 when the name holds no number.
	/// </summary>
	public int number;

	/// <summary>
	/// 0 on the main route, 1 for the "_a" branch of a split, 2 for "_b", and so on.
	/// </summary>
	public int splitId;

	public CheckPoint prevCheckpoint;
	public CheckPoint nextCheckPoint;

	/// <summary>
	/// Normalized direction the route runs at this point.
	/// </summary>
	public Vector3 trackDirection = Vector3.zero;

	void Awake()
	{
		ParseName(gameObject.name);
	}

	/// <summary>
	/// True for a point on a branch of a split.
	/// </summary>
	public bool IsSplitCheckpoint()
	{
		return splitId != 0;
	}

	/// <summary>
	/// True for a main-route point where the route forks into a split or joins back from one.
	/// </summary>
	public bool IsAtSplitEdge()
	{
		if (splitId != 0)
		{
			return false;
		}

		return (nextCheckPoint != null && nextCheckPoint.splitId != 0) || (prevCheckpoint != null && prevCheckpoint.splitId != 0);
	}

	/// <summary>
	/// Reads the first run of digits after the first underscore as the number, and a final
	/// "_&lt;letter&gt;" as the branch.
	/// </summary>
	private void ParseName(string name)
	{
		number = 0;
		splitId = 0;

		int start = name.IndexOf('_');

		if (start < 0)
		{
			return;
		}

		int i = start + 1;

		while (i < name.Length && !char.IsDigit(name[i]))
		{
			++i;
		}

		while (i < name.Length && char.IsDigit(name[i]))
		{
			number = number * 10 + (name[i] - '0');
			++i;
		}

		int last = name.LastIndexOf('_');

		if (last > start && last == name.Length - 2 && char.IsLetter(name[last + 1]))
		{
			splitId = char.ToLower(name[last + 1]) - 'a' + 1;
		}
	}
}
