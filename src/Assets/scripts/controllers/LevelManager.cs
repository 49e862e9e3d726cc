/*
 * The level being played: STAGE_COUNT stages, each its own scene named after the level and the
 * stage's number (level1c_1, level1c_2, level1c_3). It adds up the coins and bonus items of the
 * stages played, then rates the level and saves it through DataManager.
 */
using UnityEngine;

namespace Assets.scripts.controllers
{
	public class LevelManager
	{
		public const int STAGE_COUNT = 3;

		public string ID;
		public GameCharacter CurrentCharacter;

		private int _stagesEnded;
		private int _coinsCollected;
		private int _coinsRegistered;
		private int _bonusCollected;

		public LevelManager(string levelId)
		{
			ID = levelId;
			switch (levelId.Substring(levelId.Length - 1))
			{
				case "o":
					CurrentCharacter = GameCharacter.OWLET;
					break;
				case "g":
					CurrentCharacter = GameCharacter.GECKO;
					break;
				default:
					CurrentCharacter = GameCharacter.CATBOY;
					break;
			}
		}

		public void EndTransition()
		{
			Application.LoadLevel(ID + "_1");
		}

		public void EndStage(int coinsCollected, int coinsRegistered, int bonusCollected)
		{
			_stagesEnded++;
			_coinsCollected += coinsCollected;
			_coinsRegistered += coinsRegistered;
			_bonusCollected += bonusCollected;
		}

		public bool IsLevelComplete()
		{
			return _stagesEnded >= STAGE_COUNT;
		}

		public void StartNextStage()
		{
			Application.LoadLevel(ID + "_" + (_stagesEnded + 1));
		}

		public void RestartLevel()
		{
			_stagesEnded = _coinsCollected = _coinsRegistered = _bonusCollected = 0;
			EndTransition();
		}

		// Rates the level just played into the *Last fields and keeps the best of every play;
		// save writes the progress to disk.
		public LevelData SaveLevelData(bool save)
		{
			LevelDataCollection collection = DataManager.loadLevelDataCollection();
			LevelData data;
			if (!collection.LevelData.TryGetValue(ID, out data))
			{
				data = new LevelData();
				data.ID = ID;
				collection.LevelData[ID] = data;
			}

			float collectedPercentage = _coinsRegistered > 0 ? (float)_coinsCollected / _coinsRegistered : 0f;
			if (collectedPercentage > GameManager.STAR_PERCENTAGE_THREE)
			{
				data.StarRatingLast = 3;
			}
			else if (collectedPercentage > GameManager.STAR_PERCENTAGE_TWO)
			{
				data.StarRatingLast = 2;
			}
			else if (collectedPercentage > GameManager.STAR_PERCENTAGE_ONE)
			{
				data.StarRatingLast = 1;
			}
			else
			{
				data.StarRatingLast = 0;
			}
			data.LevelScoreLast = _coinsCollected;
			data.CatBonusLast = _bonusCollected > 0 && CurrentCharacter == GameCharacter.CATBOY;
			data.OwlBonusLast = _bonusCollected > 0 && CurrentCharacter == GameCharacter.OWLET;
			data.GekkoBonusLast = _bonusCollected > 0 && CurrentCharacter == GameCharacter.GECKO;

			data.StarRating = Mathf.Max(data.StarRating, data.StarRatingLast);
			data.LevelScore = Mathf.Max(data.LevelScore, data.LevelScoreLast);
			data.CatBonus = data.CatBonus || data.CatBonusLast;
			data.OwlBonus = data.OwlBonus || data.OwlBonusLast;
			data.GekkoBonus = data.GekkoBonus || data.GekkoBonusLast;

			if (save)
			{
				DataManager.saveLevelDataCollection(collection);
			}
			return data;
		}
	}
}
