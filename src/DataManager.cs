/*
 * Reads and writes the saved progress: leveldata.txt under the persistent data path, one line a
 * level with its ID, stars, score and the Gekko, Catboy and Owlette amulets, split by tabs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class DataManager
{
	private static string filePath
	{
		get { return Application.persistentDataPath + "/leveldata.txt"; }
	}

	public static LevelDataCollection loadLevelDataCollection()
	{
		var collection = new LevelDataCollection();
		if (File.Exists(filePath))
		{
			foreach (string line in File.ReadAllLines(filePath))
			{
				string[] fields = line.Split('\t');
				var data = new LevelData();
				data.ID = fields[0];
				data.StarRating = int.Parse(fields[1]);
				data.LevelScore = int.Parse(fields[2]);
				data.GekkoBonus = Boolean.Parse(fields[3]);
				data.CatBonus = Boolean.Parse(fields[4]);
				data.OwlBonus = Boolean.Parse(fields[5]);
				collection.LevelData[data.ID] = data;
			}
		}
		return collection;
	}

	public static void saveLevelDataCollection(LevelDataCollection collection)
	{
		var lines = new List<string>();
		foreach (LevelData data in collection.LevelData.Values)
		{
			lines.Add(string.Join("\t", data.ID, data.StarRating, data.LevelScore, data.GekkoBonus, data.CatBonus, data.OwlBonus));
		}
		File.WriteAllLines(filePath, lines.ToArray());
	}
}
