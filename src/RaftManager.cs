using System.Collections.Generic;
using UnityEngine;

public class RaftManager : MonoBehaviour {
    public List<GameObject> m_Environments;

    private List<GameObject> m_Order;

    // Use this for initialization
    private void Start() {
        m_Order = new List<GameObject>();
        for (int i = 0; i < m_Environments.Count; ++i) {
            m_Order.Add(m_Environments[i]);
        }
    }

    // Update is called once per frame
    private void Update() {
        GameObject toChange = null;
        float speed = RaftGame.Instance.CurrentSpeed();
        // CurrentSpeed already carries the obstacle slow-down: applied once, as for the dragon.
        foreach (GameObject ob in m_Environments) {
            ob.transform.position -= Vector3.forward * speed * Time.deltaTime;
            if (ob.transform.localPosition.z < -20) {
                toChange = ob;
            }
        }
        if (toChange != null) {
            toChange.transform.position = m_Order[m_Order.Count - 1].transform.position + new Vector3(0, 0, 27.113f);
            m_Order.Remove(toChange);
            m_Order.Add(toChange);
        }
    }
}
