/*
 * Shows its sprite at 10% opacity while colorIndex equals the game manager's
 * hiddenColorBlockIndex, and fully opaque otherwise.
 */
using UnityEngine;

public class ColorBlockBehaviour : BaseGameObject
{
   public int colorIndex = 0;
   private SpriteRenderer m_Renderer;

    // Start is called before the first frame update
    void Start()
    {
        m_Renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    protected override void DoUpdate()
    {
        if(SingletonMonoBehaviour<GameManagerBehaviour>.Instance.hiddenColorBlockIndex == colorIndex)
        {
            // A white tint keeps the sprite's own colours and changes only the alpha. Updates
            // follow BaseGameObject's pause and in-stage rules.
            m_Renderer.color = new Color(1,1,1, 0.1f);

        }else
        {
            m_Renderer.color = new Color(1,1,1, 1);
        }
    }

    // 表示のみの責任を持たせる。
}
