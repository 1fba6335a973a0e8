/*
 * Toggles a dragon on and off. Setup must run first to cache the Animator and the controller
 * resource. Enable turns on the component and the optional collider and, when a resource was
 * given, loads it into the Animator. Disable turns off only the component and collider.
 */
using UnityEngine;

public class BaseDragon : MonoBehaviour
{
    public Collider m_Collider;

    ResourcesAsset m_ControllerPath;
    protected Animator m_Animator;

    public void Setup(ResourcesAsset i_ControllerPath)
    {
        m_Animator = GetComponent<Animator>();
        m_ControllerPath = i_ControllerPath;
    }

    public virtual void Enable()
    {
        enabled = true;
        if (m_Collider != null)
            m_Collider.enabled = true;

        if (m_ControllerPath != null)
        {
            RuntimeAnimatorController l_Controller = m_ControllerPath.Load<RuntimeAnimatorController>();
            m_Animator.runtimeAnimatorController = l_Controller;
        }
    }

    public virtual void Disable()
    {
        enabled = false;
        if (m_Collider != null)
            m_Collider.enabled = false;
    }
}
