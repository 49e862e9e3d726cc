/*
 * Runs one stage. At Start it finds the hero, HUD, end pane, stage-end sensor and camera, and it
 * reacts to EventManager events for coins, bonuses, health, hazards, power-ups, death and stage
 * completion. Update watches for the hero passing the stage-end sensor, then waits until the hero
 * has run off the right of the screen before EndStage records the results. Results go to the level
 * manager when one exists, which either starts the next stage or ends the level; otherwise a star
 * rating is only logged. After a death the hero respawns at the last checkpoint or the start
 * point.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Assets.scripts.ui;

public class GameController : MonoBehaviour
{
    public enum GameStates
    {
        START,
        PLAY,
        PAUSE,
        STAGE_COMPLETE,
        PLAYER_DEAD,
        LEVEL_START,
        LEVEL_END,
        GAME_OVER
    }

    private HeroController _hero;
    private CameraFollow _camera;
    private HealthHUD _healthHUD;
    private EndLevelPane _EndLevelPane;

    private Vector3 _startPoint;
    private CheckpointManager _checkpointManager;
    private int _bonusCollected;

    private float _timeStart;

    private GameObject _stageEnd;
    /// <summary>
    /// _endingStage is set once the stage end is reached, and _stageEnded makes sure EndStage runs
    /// only once after that.
    /// </summary>
    private bool _endingStage, _stageEnded;

    private LevelData levelData;

    private void Awake()
    {
        // Awake runs before any Start in the scene, so the coin totals are cleared before coin
        // pickups register themselves.
        CoinManager.ResetCoins();
    }
    void Start ()
    {
        SoundManager.instance.PlayBackgroundGameLoop(true);

        if (GameManager.instance.LM != null)
        {
            string lvl = GameManager.instance.LM.ID;
            // The ID loses its last character before going into the logged screen name: an ID of n
            // characters keeps its first n−1.
            lvl=lvl.Remove(lvl.Length - 1);
            GameManager.instance.GA.LogScreen("Game" + lvl + GameManager.userSelectedCharacter);
        }
       
        _hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroController>();
       
        var hudObj = GameObject.Find("HealthHUD");
        if (hudObj != null)
        {
            _healthHUD = hudObj.GetComponent<HealthHUD>();            
        }

        var EndLevelObj = GameObject.Find("EndLevelPane");
        if (EndLevelObj != null)
        {
            _EndLevelPane = EndLevelObj.GetComponent<EndLevelPane>();
        }

        _stageEnd = GameObject.FindGameObjectWithTag("StageEndSensor");
        _camera = GetComponentInChildren<CameraFollow>();

        _checkpointManager = new CheckpointManager(GameObject.FindGameObjectsWithTag("Checkpoint"));

        runEssentialsCheck();
        // The hero's scene position is kept as the respawn point for when no checkpoint applies.
        _startPoint = _hero.gameObject.transform.position;

        _timeStart = Time.time;
        _endingStage = false;
        _stageEnded = false;
        _bonusCollected = 0;
    }

    /// <summary>
    /// A missing hero, stage-end sensor or camera pauses the editor because Update depends on them.
    /// A missing HUD or end pane is only logged.
    /// </summary>
    private void runEssentialsCheck()
    {
        if (_hero == null)
        {
            Debug.LogError("NO HERO... YOU NEED A HERO");
            if (Application.isEditor)
            {
                Debug.Break();
            }
        }
        if (_healthHUD == null)
        {
            Debug.LogError("NO HealthHUD detected! Can't show health!");
        }

        if (_EndLevelPane == null)
        {
            Debug.LogError("NO EndLevelPane detected! Can't show scores!");
        }

        if (_stageEnd == null)
        {
            Debug.LogError("NO STAGE END SENSOR - ADD ONE AT THE END OF THE STAGE");
            if (Application.isEditor)
            {
                Debug.Break();
            }
        }

        if (_camera == null)
        {
            Debug.LogError("NO CAMERA CONTROLLER - PLEASE USE THE PREFABBED GAME CAMERA");
            if (Application.isEditor)
            {
                Debug.Break();
            }
        }
    }

    void OnEnable()
    {
        // Each handler added here is removed in OnDisable, so a disabled controller stops
        // receiving events.
        EventManager.OnCoinCollected += handleCoinCollected;
        EventManager.OnHeroDead += handleHeroDead;
        EventManager.OnHealthCollected += handleHealthCollected;
        EventManager.OnStageComplete += handleStageEnd;
        EventManager.OnBonusItemCollected += handleBonusCollected;
        EventManager.OnHazardCollected += handleHazardCollected;
        EventManager.OnPowerUpCollected += handlePowerupCollected;
    }
    void OnDisable()
    {
        EventManager.OnCoinCollected -= handleCoinCollected;
        EventManager.OnHeroDead -= handleHeroDead;
        EventManager.OnHealthCollected -= handleHealthCollected;
        EventManager.OnStageComplete -= handleStageEnd;
        EventManager.OnBonusItemCollected -= handleBonusCollected;
        EventManager.OnHazardCollected -= handleHazardCollected;
        EventManager.OnPowerUpCollected -= handlePowerupCollected;
    }

	void Update ()
    {
        if (_endingStage == false)
        {
            if (_hero.transform.position.x > _stageEnd.transform.position.x)
            {
                // Locking the hero and flagging the stage end switches Update to its second branch
                // on the next frame.
                _hero.lockHero();
                handleStageEnd();
            }

            if (Camera.main.transform.position.x > _stageEnd.transform.position.x)
            {
                // Snaps the camera to the sensor's x so the view never scrolls past the stage end.
                _camera.StopFollowingHorizontal();
                Camera.main.transform.position = new Vector3(_stageEnd.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }

            // The active check keeps a dead, deactivated hero from being killed again each frame.
            if ((_hero.IsBelowCamera()) && _hero.gameObject.activeInHierarchy)
            {
                _hero.KillHero();
            }
        }
        else
        {
            if (_stageEnded == false)
            {
                Vector3 position = Camera.main.WorldToViewportPoint(_hero.gameObject.transform.position);

                // A viewport x above 1.1 means the hero is a tenth of a screen width past the
                // right edge.
                if (position.x>1.1)
                {
                    _hero.gameObject.SetActive(false);
                    
                    _stageEnded = true;
                    EndStage();
                }
            }
        }
	}

    private void handlePowerupCollected()
    {
        _hero.startPowerUp();
    }

    private void handleCoinCollected()
    {
        SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_COLLECT_ORB, 0.15f);
        CoinManager.CollectCoin();
    }

    private void handleBonusCollected()
    {
        SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_COLLECT_BONUS, 0.15f);        
        _bonusCollected++;
    }

    private void handleStageEnd()
    {
        _endingStage = true;        
    }

    private void EndStage()
    {
        float timeTaken = Time.time - _timeStart;

        if (GameManager.instance.LM != null)
        {
            GameManager.instance.LM.EndStage(CoinManager.COINS_COLLECTED, CoinManager.COINS_REGISTERED, _bonusCollected);

            if (GameManager.instance.LM.IsLevelComplete())
            {
                EndLevel();
            }
            else
            {
                GameManager.instance.LM.StartNextStage();
            }
        }
        else
        {
            // This is the coin ratio: 8 of 10 coins gives 0.8. It is compared against the three-,
            // two- and one-star thresholds in turn, and a ratio equal to a threshold falls to the
            // lower rating.
            float collectedPercentage = (float)CoinManager.COINS_COLLECTED / CoinManager.COINS_REGISTERED;

            Debug.Log("CoinManager Available : " + CoinManager.COINS_REGISTERED);
            Debug.Log("CoinManager Collected : " + CoinManager.COINS_COLLECTED);


            if (collectedPercentage > GameManager.STAR_PERCENTAGE_THREE)
            {
                Debug.Log ("Stars Earned 3");
            }
            else if (collectedPercentage > GameManager.STAR_PERCENTAGE_TWO)
            {
                Debug.Log("Stars Earned 2");
            }
            else if (collectedPercentage > GameManager.STAR_PERCENTAGE_ONE)
            {
                Debug.Log("Stars Earned 1");
            }
            else
            {
                Debug.Log("Stars Earned 0");
            }


        }
    }

    void EndLevel()
    {
        var levelData = GameManager.instance.LM.SaveLevelData(true);

        _EndLevelPane.gameObject.SetActive(true);
        _EndLevelPane.renderPane(levelData);
    }

    private void handleHazardCollected ()
    {
        // Each hazard costs one health point, then the HUD shows the new total.
        _hero.TakeDamage(1);
        _updateHealthHUD();
    }

    private void handleHealthCollected()
    {
        SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_COLLECT_HEALTH, 1f);
        _hero.AddHealth(1);
        _updateHealthHUD();
    }

    //Update HEALTH HUD if available
    private void _updateHealthHUD()
    {
        if (_healthHUD != null)
        {
            _healthHUD.updateHUD(_hero.currentHealth);
        }
    }

    private void handleHeroDead()
    {
        StartCoroutine("restartAtCheckPoint");
    }

    private IEnumerator restartAtCheckPoint()
    {
        // The 0.5-second delay runs before the hero is reset and moved.
        yield return new WaitForSeconds(0.5f);

        Vector3 checkpoint = _checkpointManager.GetLastCheckpoint(_hero.transform.position.x);
        _hero.ResetHero();
        // A returned Vector3.zero counts as no checkpoint, so the hero goes back to the start
        // point.
        _hero.transform.position = checkpoint==Vector3.zero ? _startPoint : checkpoint;
        _hero.gameObject.SetActive(true);
        
        _updateHealthHUD();
        // Control returns another 0.5 seconds after the hero reappears.
        StartCoroutine("resumePlay");
    }

    private IEnumerator resumePlay()
    {
        yield return new WaitForSeconds(0.5f);
        _hero.ResumePlay();
    }
}
