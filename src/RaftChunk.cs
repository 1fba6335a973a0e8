/*
 * Fills one section of the raft track with pickups and obstacles, and returns them to the pool
 * later. A chunk prefab holds marker children tagged as collectable, cloud or big gem. Init spawns
 * the matching pooled object on each marker the dragon can reach before time runs out, then snaps
 * that object into one of three lanes. PoolOnDestroy hands the spawned objects back. In the
 * editor, drawing gizmos also snaps the markers to lane centres and draws the chunk bounds and
 * lanes.
 */
using System.Collections.Generic;
using DRAVATRO_Audio;
using UnityEngine;

public class RaftChunk : MonoBehaviour {
    /// <summary>
    /// x is the chunk width, split into three equal lanes. y is its depth along world z, which
    /// RaftGame uses to butt chunks end to end.
    /// </summary>
    public Vector2 m_Bounds = new Vector2(10.0f, 10.0f);
    /// <summary>
    /// The marker list is captured once in Awake, so children added later never get objects spawned
    /// on them.
    /// </summary>
    private List<Transform> m_Children = new List<Transform>();
    private static float m_DragonPos = Mathf.NegativeInfinity;

    private void Awake() {
        for (int i = 0; i < transform.childCount; ++i) {
            m_Children.Add(transform.GetChild(i));
        }
    }

    public void Init() {
        float cSpeed = RaftGame.Instance.CurrentSpeed();
        float laneOffset = RaftGame.Instance.m_LaneOffset;
        float increment = m_Bounds.x / 3.0f;
        float ogX = (transform.position.x - (m_Bounds.x / 2.0f));
        for (int i = 0; i < m_Children.Count; ++i) {
            // Estimates the arrival time as z distance divided by current speed, and skips markers
            // reached after the time left. Example: a marker 60 ahead at speed 15 is reached in 4
            // s, so it is filled only if more than 4 s remain.
            float distance = m_Children[i].position.z - RaftGame.Instance.DragonPosition();
            if (distance / cSpeed < RaftGame.Instance.GetTimeLeft()) {
                GameObject obj = null;
                if (m_Children[i].CompareTag(RaftGame.Instance.m_CollectableTag)) {
                    obj = PoolManager.Instance.GetObjectForType("Raft_Gem", false);
                    obj.transform.SetParent(m_Children[i]);
                    obj.transform.localPosition = Vector3.zero;
                    obj.GetComponent<RaftGem>().Init();
                } else if (m_Children[i].CompareTag(RaftGame.Instance.m_CloudTag)) {
                    // Range excludes its int upper bound, so rand is 0 or 1 and the id ends in
                    // "01" or "02".
                    int rand = Random.Range(0, 2);
                    string id = "Raft_Obstacle_" + (rand + 1).ToString("00");
                    obj = PoolManager.Instance.GetObjectForType(id, false);
                    obj.transform.SetParent(m_Children[i]);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.identity;
                    obj.transform.localScale = Vector3.one;
                } else if (m_Children[i].CompareTag(RaftGame.Instance.m_BigGemTag)) {
                    obj = PoolManager.Instance.GetObjectForType("Raft_BigGem", false);
                    obj.transform.SetParent(m_Children[i]);
                    obj.transform.localPosition = Vector3.zero;
                    obj.GetComponent<RaftGem>().Init();
                }
                if (obj != null) {
                    // Picks a lane by which third of the chunk width the object sits in, then sets
                    // x to the chunk x plus that lane's offset. Example: width 9 at x 0 splits at
                    // -1.5 and 1.5, so an object at x 2 gets +laneOffset.
                    float xOffset = -laneOffset;
                    if (obj.transform.position.x >= ogX + increment * 2.0f) {
                        xOffset = laneOffset;
                    } else if (obj.transform.position.x >= ogX + increment) {
                        xOffset = 0.0f;
                    }
                    obj.transform.position = new Vector3(transform.position.x + xOffset, obj.transform.position.y, obj.transform.position.z);
                }
            }
        }
    }

    private void PoolOnStart() {
        // The field is static, so only the first chunk to run this finds the dragon; every later
        // chunk keeps that value.
        if (m_DragonPos == Mathf.NegativeInfinity) {
            m_DragonPos = FindObjectOfType<RaftDragon>().transform.position.x - 5.0f;
        }
    }

    /// <summary>
    /// Returns spawned gems, big gems and obstacles still parented under markers before the chunk
    /// itself is pooled.
    /// </summary>
    private void PoolOnDestroy() {
        // Only the markers' direct children are checked, by the same three tags that Init spawns
        // under.
        for (int i = 0; i < m_Children.Count; ++i) {
            for (int j = 0; j < m_Children[i].childCount; ++j) {
                if (m_Children[i].GetChild(j).CompareTag(RaftGame.Instance.m_CollectableTag) || m_Children[i].GetChild(j).CompareTag(RaftGame.Instance.m_BigGemTag)) {
                    PoolManager.Instance.PoolObject(m_Children[i].GetChild(j).gameObject);
                } else if (m_Children[i].GetChild(j).CompareTag(RaftGame.Instance.m_CloudTag)) {
                    PoolManager.Instance.PoolObject(m_Children[i].GetChild(j).gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Moves every direct child to a lane centre at ogX + width/6 times 1, 3 or 5, and clamps its y
    /// within bounds.y around the chunk's y. Example: width 9 at x 0 gives centres -3, 0 and 3.
    /// </summary>
    private void ReplaceIcons() {
        float increment = m_Bounds.x / 3.0f;
        float ogX, ogY;
        ogX = (transform.position.x - (m_Bounds.x / 2.0f));
        ogY = (transform.position.y - (m_Bounds.y / 2.0f));
        float incXY = m_Bounds.x / 3.0f / 2.0f;
        float xIndex, yItem;
        foreach (Transform ob in transform) {
            xIndex = 1.0f;
            if (ob.position.x >= ogX + increment * 2.0f) {
                xIndex = 5.0f;
            } else if (ob.position.x >= ogX + increment) {
                xIndex = 3.0f;
            }
            yItem = Mathf.Clamp(ob.position.y, ogY, ogY + m_Bounds.y);
            ob.position = new Vector3(ogX + incXY * xIndex, yItem, ob.position.z);
        }
    }

    private void OnDrawGizmos() {
        // Calling this here means the editor moves the markers every time it draws gizmos.
        ReplaceIcons();
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, new Vector3(m_Bounds.x, 0.0f, m_Bounds.y));
        float increment = m_Bounds.x / 3.0f;
        float ogX, ogZ;
        ogX = (transform.position.x - (m_Bounds.x / 2.0f));
        ogZ = (transform.position.z - (m_Bounds.y / 2.0f));
        Vector3 orig, dest;
        // i from 1 to 3 draws the two lane dividers and the right edge of the box.
        for (int i = 1; i <= 3; ++i) {
            orig = new Vector3(ogX + increment * i, transform.position.y, ogZ);
            dest = new Vector3(ogX + increment * i, transform.position.y, ogZ + m_Bounds.y);
            Gizmos.DrawLine(orig, dest);
        }
        foreach (Transform ob in transform) {
            // Compares literal tag names rather than the RaftGame tag fields, so no RaftGame
            // instance is needed here.
            if (ob.tag == "Collectable") {
                Gizmos.color = Color.red;
                Gizmos.matrix = ob.localToWorldMatrix;
                Gizmos.DrawWireSphere(Vector3.zero, 0.25f);
            } else if (ob.tag == "BigGem") {
                Gizmos.color = Color.green;
                Gizmos.matrix = ob.localToWorldMatrix;
                Gizmos.DrawWireSphere(Vector3.zero, 0.25f);
            } else {
                Gizmos.color = Color.blue;
                Gizmos.matrix = ob.localToWorldMatrix;
                Gizmos.DrawWireCube(Vector3.zero, new Vector3(1.0f, 0.5f, 0.5f));
            }

        }
    }
}
