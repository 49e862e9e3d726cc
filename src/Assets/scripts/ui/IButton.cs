namespace Assets.scripts.ui
{
	// The game's buttons: CommonButton and its kinds.
	public interface IButton
	{
	}
}
