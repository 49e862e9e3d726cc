/*
 * The game's static events. Collectables, hazards and the hero raise them through TriggerEvent;
 * GameController subscribes to them while it is enabled.
 */
public static class EventManager
{
	/// <summary>
	/// Handlers take no arguments, so an event tells subscribers only that something happened; any
	/// amount or source has to be read elsewhere.
	/// </summary>
	public delegate void GameAction();

	public static event GameAction OnCoinCollected;
	public static event GameAction OnPowerUpCollected;
	public static event GameAction OnHealthCollected;
	public static event GameAction OnBonusItemCollected;
	public static event GameAction OnHazardCollected;
	public static event GameAction OnHeroDead;
	public static event GameAction OnStageComplete;

	public static void TriggerEvent(GameEvent gameEvent)
	{
		// The event is read into a local once, so the null check and the call see the same
		// invocation list even if a handler unsubscribes in between.
		GameAction action = null;
		switch (gameEvent)
		{
			case GameEvent.COIN_COLLECTED:
				action = OnCoinCollected;
				break;
			case GameEvent.POWERUP_COLLECTED:
				action = OnPowerUpCollected;
				break;
			case GameEvent.HEALTH_COLLECTED:
				action = OnHealthCollected;
				break;
			case GameEvent.BONUS_COLLECTED:
				action = OnBonusItemCollected;
				break;
			case GameEvent.HAZARD_COLLECTED:
				action = OnHazardCollected;
				break;
			case GameEvent.HERO_DEAD:
				action = OnHeroDead;
				break;
			case GameEvent.STAGE_COMPLETE:
				action = OnStageComplete;
				break;
		}
		// This is null when nothing is subscribed or the value matches no case, and then nothing
		// is raised.
		if (action != null)
		{
			action();
		}
	}
}
