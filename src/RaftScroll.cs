/*
 * Scrolls environment pieces backward at game speed times m_Speed and recycles them in a loop.
 * Once a piece's local z drops below m_Limit, it moves one size ahead of the last piece in m_Order
 * and becomes the new last. The size is m_Renderer's bounds depth, or 1 without a renderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaftScroll : MonoBehaviour {
    public Renderer m_Renderer;
    public List<GameObject> m_Environments;
    public float m_Speed = 5.0f;
    public float m_Limit = -10.0f;
    private List<GameObject> m_Order;
    private float size;

    private void Awake() {
        m_Order = new List<GameObject>();
        for (int i = 0; i < m_Environments.Count; ++i) {
            m_Order.Add(m_Environments[i]);
        }
        size = 1.0f;
        if (m_Renderer != null) {
            size = m_Renderer.bounds.size.z;
        }
    }

    private void Update() {
        GameObject toChange = null;
        float speed = RaftGame.Instance.CurrentSpeed() * m_Speed;
        // CurrentSpeed already carries the obstacle slow-down: applied once, as for the dragon.
        foreach (GameObject ob in m_Environments) {
            ob.transform.position -= Vector3.forward * speed * Time.deltaTime;
            if (ob.transform.localPosition.z < m_Limit) {
                toChange = ob;
            }
        }
        // At most one piece is recycled per frame: the last one in list order that passed the
        // limit.
        if (toChange != null) {
            toChange.transform.position = m_Order[m_Order.Count - 1].transform.position + new Vector3(0, 0, size);
            m_Order.Remove(toChange);
            m_Order.Add(toChange);
        }
    }
}
