using System.Collections.Generic;

/// <summary>
/// A replay file as REPLAYS reads it with XmlSerializer: the recorded snapshots in order.
/// </summary>
public class ReplayXML
{
	public List<snapShot> m_arSnapshots = new List<snapShot>();
}
