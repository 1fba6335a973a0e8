/*
 * Drives the dragon's breath attack in the breath game. Enable places it at the game's dragon
 * mark, builds the breath and impact effects and registers with BreathGame. BreathGame then
 * forwards pointer down, move and up as BeginDrag, Drag and EndDrag. A drag steers the Animator's
 * breath direction and keeps an impact effect under the finger. Two effect pairs alternate, so a
 * new breath can start while the last one plays out.
 */
using UnityEngine;
using System.Collections.Generic;
using DRAVATRO_LayerWindow;
using DRAVATRO_Audio;

public class BreathDragon : BaseDragon
{
    [AnimatorParameter]
    public string m_Breath;
    [AnimatorParameter]
    public string m_BreathDirectionX, m_BreathDirectionY;
    public ResourcesAsset m_BreathFXPrefab, m_BreathImpactFXPrefab;
    /// <summary>
    /// Depth from the camera to the dragon's mark. It is added as z to screen points so that
    /// ScreenToWorldPoint lands at the dragon's depth.
    /// </summary>
    float m_DistanceCam;

    Vector2 m_SmoothedPos;

    PlayAnimator m_CurrentFX, m_CurrentImpactFX;
    PlayAnimator m_BreathFX1, m_BreathImpactFX1;
    PlayAnimator m_BreathFX2, m_BreathImpactFX2;

    public void BeginDrag(Vector2 i_Position)
    {
        // Alternates the pairs: the first call picks FX1 because current is null, the next picks
        // FX2, then FX1 again.
        if (m_CurrentFX != m_BreathFX1)
            m_CurrentFX = m_BreathFX1;
        else
            m_CurrentFX = m_BreathFX2;

        if (m_CurrentImpactFX != m_BreathImpactFX1)
            m_CurrentImpactFX = m_BreathImpactFX1;
        else
            m_CurrentImpactFX = m_BreathImpactFX2;

        m_CurrentFX.PlayIn();
        m_CurrentImpactFX.PlayIn();
        m_CurrentImpactFX.position = Camera.main.ScreenToWorldPoint((Vector3)i_Position + Vector3.forward * m_DistanceCam);
        m_Animator.SetBool(m_Breath, true);
        AudioManager.Instance.Play(AudioID_Global.dr_breath_loop);
    }

    public void Drag(Vector2 i_Position)
    {
        // Moves 5*deltaTime of the way to the pointer each frame, about 8% at 60 fps. The Animator
        // receives the result as 0 to 1 of the screen size.
        m_SmoothedPos = Vector2.Lerp(m_SmoothedPos, i_Position, 5 * Time.deltaTime);
        m_Animator.SetFloat(m_BreathDirectionX, m_SmoothedPos.x / Screen.width);
        m_Animator.SetFloat(m_BreathDirectionY, m_SmoothedPos.y / Screen.height);
        m_CurrentImpactFX.position = Camera.main.ScreenToWorldPoint((Vector3)i_Position + Vector3.forward * m_DistanceCam);
    }

    public void EndDrag()
    {
        // Does nothing unless a breath has begun, so an up event with no prior down stops nothing.
        if (m_CurrentFX != null && m_CurrentImpactFX != null && m_Animator != null)
        {
            m_CurrentFX.PlayOut();
            m_CurrentImpactFX.PlayOut();
            m_Animator.SetBool(m_Breath, false);
            AudioManager.Instance.Stop(AudioID_Global.dr_breath_loop);
        }
    }

    public override void Enable()
    {
        base.Enable();
        AudioManager.Instance.Play(AudioID_Global.dr_woosh);

        transform.position = BreathGame.Instance.m_DragonPos.position;
        transform.rotation = BreathGame.Instance.m_DragonPos.rotation;

        m_DistanceCam = BreathGame.Instance.m_DragonPos.position.z - Camera.main.transform.position.z;

        // Creates or reactivates the first breath effect without playing it. The second one is
        // made just below, and both attach through GameItem.AddInBone.
        EnableFx(false);

        GameObject go = m_BreathFXPrefab.Instantiate();
        go.GetComponent<GameItem>().AddInBone(transform);
        m_BreathFX2 = go.GetComponent<PlayAnimator>();

        go = m_BreathImpactFXPrefab.Instantiate();
        m_BreathImpactFX1 = go.GetComponent<PlayAnimator>();

        go = m_BreathImpactFXPrefab.Instantiate();
        m_BreathImpactFX2 = go.GetComponent<PlayAnimator>();

        BreathGame.Instance.RegisterDragon(this);
    }

    public override void Disable()
    {
        base.Disable();
        AudioManager.Instance.Stop(AudioID_Global.dr_breath_loop);
        DisableFx();
        if (m_BreathFX2 != null)
            Destroy(m_BreathFX2.gameObject);

        if (m_BreathImpactFX1 != null)
            Destroy(m_BreathImpactFX1.gameObject);

        if (m_BreathImpactFX2 != null)
            Destroy(m_BreathImpactFX2.gameObject);
    }

    Transform FindBone(Transform i_Root, string i_BoneName)
    {
        // Breadth-first search by name through the hierarchy. Asking for "root", or a name that is
        // not found, returns the root itself.
        if (i_BoneName == "root")
            return i_Root;

        List<Transform> toCheck = new List<Transform>();
        toCheck.Add(i_Root);
        while (toCheck.Count > 0)
        {
            if (toCheck[0].name == i_BoneName)
                return toCheck[0];

            for (int i = 0; i < toCheck[0].childCount; i++)
            {
                toCheck.Add(toCheck[0].GetChild(i));
            }

            toCheck.RemoveAt(0);
        }

        return i_Root;
    }

    public void EnableFx(bool i_Transition)
    {
        if (m_BreathFX1 == null)
        {
            GameObject go = m_BreathFXPrefab.Instantiate();
            go.GetComponent<GameItem>().AddInBone(transform);
            m_BreathFX1 = go.GetComponent<PlayAnimator>();
        }
        else
            m_BreathFX1.gameObject.SetActive(true);
        if (i_Transition)
        {
            AudioManager.Instance.Play(AudioID_Global.dr_breath);
            // Invoke finds the method by its name string, so renaming DisableFx breaks this
            // one-second fade-out.
            Invoke("DisableFx", 1);
            m_BreathFX1.PlayIn();
        }
    }

    public void DisableFx()
    {
        if (m_BreathFX1 != null)
            m_BreathFX1.PlayOut();
    }
}
