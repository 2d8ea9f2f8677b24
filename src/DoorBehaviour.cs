/*
 * Shows doorSprites[0] while the game manager reports that treasure exists and doorSprites[1]
 * otherwise, so the list needs at least two sprites. The first time the second sprite is shown, an
 * effect is spawned and m_bOpened is set, so the effect plays only once even if treasure appears
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorBehaviour : BaseGameObject
{
    public List<Sprite> doorSprites;
    public GameObject effectPrefab;

    private SpriteRenderer m_Renderer;
    private bool m_bOpened;

    void Start()
    {
        m_Renderer = GetComponent<SpriteRenderer>();
        m_bOpened = false;
    }

    // Update is called once per frame
    protected override void DoUpdate()
    {
        if(SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsExistTreasure())
        {
            m_Renderer.sprite = doorSprites[0];
        }else
        {
            m_Renderer.sprite = doorSprites[1];
            if(!m_bOpened)
            {
                m_bOpened = true;
                // The effect is placed at a fixed offset of (16, -16, -10) from the door's
                // position.
                Vector3 posEffect = transform.position + new Vector3(16,-16,-10);
                Instantiate(effectPrefab, posEffect, Quaternion.identity);

            }
        }
    }

    // 表示のみの責任を持たせる。
}
