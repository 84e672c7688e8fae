/// <summary>
/// Body aliases Performance (0); three categories in all, so qty is 3.
/// </summary>
public enum eUpgradeCategory {
	Performance = 0,
	DriveTrain,
	Handling,
	
	qty,
	Body = Performance
}
