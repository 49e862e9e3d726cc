/*
 * A level's progress: the best stars and score and every amulet ever earned, and the result of the
 * last play in the *Last fields.
 */
public class LevelData
{
	public string ID;
	public int StarRating;
	public int LevelScore;
	public bool GekkoBonus;
	public bool CatBonus;
	public bool OwlBonus;

	public int StarRatingLast;
	public int LevelScoreLast;
	public bool GekkoBonusLast;
	public bool CatBonusLast;
	public bool OwlBonusLast;
}
