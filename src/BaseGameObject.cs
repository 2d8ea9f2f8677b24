/*
 * A base for stage objects. Update does nothing while the game is paused. Inside a stage it calls
 * DoUpdate only when a subclass has set m_bActionInStage; outside a stage it always calls it.
 */
using UnityEngine;

public abstract class BaseGameObject : MonoBehaviour
{
    protected bool m_bActionInStage = false;
    
    // Update is called once per frame
    void Update()
    {
        if(GameManagerBehaviour.IsPaused())
            return;

        if(!m_bActionInStage && GameManagerBehaviour.IsInStage())
            return;

        DoUpdate();
    }

    protected abstract void DoUpdate();
}
