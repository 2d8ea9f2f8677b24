/*
 * Moves a pushable block on the grid and records it on the manager's moving-object layer. Each
 * DoUpdate clears the block's current cell on that layer, applies any queued transition, and runs
 * Wait or Move. It then writes the block index back at the cell the block now occupies: positive
 * when resting, negative while falling. The player only pushes cells with positive values. Push
 * starts an 8-frame move at 4 units per frame. The block then returns to Wait and falls 4 units
 * per frame until something ridable lies 32 units below it.
 */
using UnityEngine;

public class PushBlockBehaviour : BaseGameObject, IMapObject
{
    enum Trans
    {
        None,
        Wait, // どうもしねえ
        MoveRight, // 右に動け
        MoveLeft,   // 左に動け
    }
    private Trans m_Trans;

    enum State
    {
        Wait, // プレイヤーからの入力を待つ
        Move, // 移動中
    }
    private State m_State;
    private int blockIndex;
    private bool m_bOnFloor;
    private Vector3 m_vMoveSpeed;
    private int m_Frame;

    private int xRespawn;
    private int yRespawn;
    const int PUSH_BLOCK_FRAME = 8;
    const float pushedMoveSpeed = 4;

    void Start()
    {
        Pair<int, int> cur = FieldInfo.GetGridPositionFromWorldPosition(transform.position.x, transform.position.y);
        xRespawn = cur.First;
        yRespawn = cur.Second;
        m_Trans = Trans.Wait;
    }

    // ブロックインデックスを設定
    public void SetBlockIndex(int index)
    {
        blockIndex = index;
    }

    public void CorrectWorldPosition()
    {
    }

    protected override void DoUpdate()
    {
        // Assumes the block is resting. StateWait clears the flag when the block drops this frame.
        m_bOnFloor = true;

        Pair<int, int> cur = FieldInfo.GetGridPositionFromWorldPosition(transform.position.x, transform.position.y);

        SingletonMonoBehaviour<GameManagerBehaviour>.Instance.SetGridOnMovingObjectLayer( cur.First, cur.Second, 0 );

        switch ( m_Trans )
        {
            case Trans.Wait: m_State = State.Wait; break;
            case Trans.MoveRight: m_State = State.Move; break;
            case Trans.MoveLeft: m_State = State.Move; break;
        }
        m_Trans = Trans.None;

        switch ( m_State )
        {
            case State.Wait: StateWait(); break;
            case State.Move: StateMove(); break;
        }

        {
            cur = FieldInfo.GetGridPositionFromWorldPosition( transform.position.x, transform.position.y );

            int index = blockIndex;
            if ( m_bOnFloor )
                index = -index;
            SingletonMonoBehaviour<GameManagerBehaviour>.Instance.SetGridOnMovingObjectLayer( cur.First, cur.Second, -index );
        }
    }

    /// <summary>
    /// Asks the manager whether the neighbouring cell, x steps away on the same row, can be
    /// entered.
    /// </summary>
    public bool IsEnablePush( int x )
    {
        Pair<int, int> cur = FieldInfo.GetGridPositionFromWorldPosition( transform.position.x, transform.position.y );

        return SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableMovingWithEnemy( cur.First + x, cur.Second );
    }

    /// <summary>
    /// Sets Move directly rather than through m_Trans. Eight frames at x times 4 units per frame
    /// moves the block 32 units in x's direction for x of ±1.
    /// </summary>
    public void Push(int x)
    {
        m_vMoveSpeed = new Vector3( x * pushedMoveSpeed, 0, 0 );
        m_State = State.Move;
        m_Frame = PUSH_BLOCK_FRAME;
    }

    private void SnapGrid()
    {
        transform.position = FieldInfo.SnapGrid( transform.position );
        CorrectWorldPosition();
    }

    private void StateWait()
    {
        // 下にブロックがあるか 足場がなくっても、敵がいれば乗れる
        Vector3 vOrigin = transform.position;
        const float HALF = 16.0f;
        vOrigin.y -= HALF * 2;
        // なんの当たりもなければさらに下に

        if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableRidingBlockWithEnemy( vOrigin ) )
        {
            SnapGrid();
        }
        else
        {
            // 落ちる
            vOrigin.y = transform.position.y - 4;
            transform.position = vOrigin;

            m_bOnFloor = false;
        }
    }

    private void StateMove()
    {
        transform.position += m_vMoveSpeed;

        m_Frame--;
        // The Wait transition is applied at the start of the next DoUpdate.
        if ( m_Frame == 0 )
            m_Trans = Trans.Wait;
    }
}
