/*
 * Picks a respawn point: the checkpoint with the greatest x still left of a given x, or the origin
 * when there is none. The constructor sorts the checkpoints by x once, so GetLastCheckpoint walks
 * them in order and stops at the first one at or beyond the target. Each result also sends a
 * respawn event through WiseTrack and GA.LogEvent when both WiseTrack.instance and LM are set.
 */
using System.Linq;
using UnityEngine;
using Assets.scripts;


public class CheckpointManager
{
    private GameObject[] _checkpoints;

	public CheckpointManager(GameObject[] checkpoints)
    {
        this._checkpoints = checkpoints.OrderBy(checkpoint => checkpoint.transform.position.x).ToArray();
    }

	public Vector3 GetLastCheckpoint(float targetX)
    {
        GameObject lastCheckpoint = null;
        int ctr = 0;
        int lastCheckpointId = 1;

        // Example: with checkpoints at x 10, 50 and 90, a target of 60 returns the one at 50. A
        // target of 5 finds none and falls through to Vector3.zero.
        foreach (var checkpoint in _checkpoints)
        {
            if (checkpoint.transform.position.x < targetX)
            {
                lastCheckpoint = checkpoint;
                lastCheckpointId = ctr;
            }else if(lastCheckpoint)
            {
                lastCheckpointId = ctr - 1;
                
                if (WiseTrack.instance != null && GameManager.instance.LM!=null)
                {
                    WiseTrack.instance.track(GameManager.instance.LM.ID+"_checkpoint_spawn_"+lastCheckpointId);
					GameManager.instance.GA.LogEvent("level", "respawn", GameManager.instance.LM.ID+"_checkpoint_spawn_"+lastCheckpointId, 0);
                }
                
                return lastCheckpoint.transform.position;
            }
            ctr++;
        }

        if (lastCheckpoint)
        {
            if (WiseTrack.instance != null && GameManager.instance.LM != null)
            {
                WiseTrack.instance.track(GameManager.instance.LM.ID + "_checkpoint_spawn_" + lastCheckpointId);
				GameManager.instance.GA.LogEvent("level", "respawn", GameManager.instance.LM.ID + "_checkpoint_spawn_" + lastCheckpointId, 0);
            }
            return lastCheckpoint.transform.position;
        }

        
        if (WiseTrack.instance != null && GameManager.instance.LM != null)
        {
            WiseTrack.instance.track(GameManager.instance.LM.ID + "_checkpoint_spawn_start");
			GameManager.instance.GA.LogEvent("level", "respawn", GameManager.instance.LM.ID + "_checkpoint_spawn_start", 0);
        }
        
        return Vector3.zero;
    }

    void trackAction()
    {
    }
}
