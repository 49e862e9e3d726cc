/*
 * The saved progress of every level played, by level ID.
 */
using System.Collections.Generic;

public class LevelDataCollection
{
	public Dictionary<string, LevelData> LevelData = new Dictionary<string, LevelData>();
}
