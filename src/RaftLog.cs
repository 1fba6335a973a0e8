/*
 * Handles whatever the dragon's log touches. A small or big gem adds its value and goes back to
 * the pool, with a pickup effect and sound; a big gem also triggers celebrate animations. An
 * obstacle slows the game, takes gems, plays its impact effect and hit sound, and goes back to the
 * pool.
 */
using UnityEngine;
using DRAVATRO_Audio;

public class RaftLog : MonoBehaviour {
    private void OnTriggerEnter(Collider i_Col) {
        if (!enabled) {
            return;
        }
        // Triggers that fire while the game, audio, pool or Dragon singleton is missing or being
        // destroyed are ignored.
        if (RaftGame.Exists() && AudioManager.Exists() && PoolManager.Exists() && Dragon.Exists() && !Dragon.IsDestroyed()) {
            if (i_Col.CompareTag(RaftGame.Instance.m_CollectableTag)) {
                GameObject new_fx = PoolManager.Instance.GetObjectForType("fxMG_PickGemSmall");
                new_fx.transform.position = i_Col.transform.position;
                AudioManager.Instance.Play(AudioID_Global.ui_gem_pickup);
                RaftGem gem = i_Col.GetComponent<RaftGem>();
                // A tagged collider without a RaftGem still gets the effect and sound, but adds no
                // gems and is not pooled.
                if (gem != null) {
                    RaftGame.Instance.AddGems(gem.m_Value);
                    gem.ReturnToPool();
                }
            } else if (i_Col.CompareTag(RaftGame.Instance.m_BigGemTag)) {
                GameObject new_fx = PoolManager.Instance.GetObjectForType("fxMG_PickGemBig");
                new_fx.transform.position = i_Col.transform.position;
                AudioManager.Instance.Play(AudioID_Global.ui_gem_pickup);
                RaftGem gem = i_Col.GetComponent<RaftGem>();
                if (gem != null) {
                    RaftGame.Instance.AddGems(gem.m_Value);
                    gem.ReturnToPool();
                }
                Dragon.Instance.GetComponent<Animator>().SetBool("Celebrate", true);
                RaftCamera.Instance.m_Log.GetComponent<Animator>().SetBool("Celebrate", true);
            } else if (i_Col.CompareTag(RaftGame.Instance.m_CloudTag)) {
                // The slow-down applies to any cloud-tagged collider, even one without a
                // RaftObstacle component.
                RaftGame.Instance.EnterObstacle();
                RaftObstacle obstacle = i_Col.GetComponent<RaftObstacle>();
                if (obstacle != null) {
                    RaftGame.Instance.RemoveGems(obstacle.m_GemsLost);
                    obstacle.EnableFX();
                    if (obstacle.m_Type == RaftObstacle.Type.Log) {
                        AudioManager.Instance.Play(AudioID_Global.gp_hit_logs);
                    } else if (obstacle.m_Type == RaftObstacle.Type.Rock) {
                        AudioManager.Instance.Play(AudioID_Global.gp_hit_rock);
                    }
                    obstacle.ReturnToPool();
                }
            }
        }

    }
}
