/*
 * What EventManager.TriggerEvent can raise, one value for each of its events.
 */
public enum GameEvent
{
	COIN_COLLECTED,
	POWERUP_COLLECTED,
	HEALTH_COLLECTED,
	BONUS_COLLECTED,
	HAZARD_COLLECTED,
	HERO_DEAD,
	STAGE_COMPLETE
}
