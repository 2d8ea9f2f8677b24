/*
 * Drives one grid-based enemy that chases the player across a field of blocks and ladders, through
 * a per-frame state machine run from DoUpdate. Each frame it lifts its marker off the enemy layer,
 * may run the direction AI, runs the handler for the current State, then writes its marker back at
 * its new cell and applies facing and animation. Decisions are requested across frames: handlers
 * set m_AIState to Direction when the enemy is centred on a cell or blocked, and the next DoUpdate
 * consumes and clears that request. Death runs a fixed countdown through Dead, WaitAppear and
 * Appear that returns the enemy to its respawn point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnemyBehaviour : BaseGameObject, IMapObject {
    /// <summary>
    /// World units per frame for horizontal steps and climbing; a 32-unit cell takes 16 frames to
    /// cross.
    /// </summary>
    const float moveSpeed = 2.0f;
    /// <summary>
    /// World units per frame when descending a ladder or falling.
    /// </summary>
    const float dropSpeed = 2.0f;

    /// <summary>
    /// Maps each AnimationState to the animator state name that DoUpdate passes to Animator.Play
    /// when the animation state changes.
    /// </summary>
    Dictionary<AnimationState, String> animationName = new Dictionary<AnimationState, String> {
        {AnimationState.None, "None"},
        {AnimationState.Appear,   "Appear"},
        {AnimationState.Pose,     "Pose"},
        {AnimationState.Walk,     "Walk"},
        {AnimationState.Ladder,   "Ladder"},
        {AnimationState.Fall,     "Fall"},
        {AnimationState.Miss,     "Miss"},
        {AnimationState.WaitAppear, "WaitAppear"},
    };

    /// <summary>
    /// Direction makes the next DoUpdate run AIStateDirection once; None means no decision is
    /// pending.
    /// </summary>
    public enum AIState {
        None
    ,   Direction
    }

    /// <summary>
    /// Result of CheckMoveDirection; Fall means the enemy is already on a ladder cell and should
    /// drop rather than climb.
    /// </summary>
    public enum MoveDirection {
        None,
        Up,
        Down,
        Left,
        Right,
        Fall,
    };

    // 状態
    public enum State {
        Appear
    ,   Wait
    ,   MoveHorizontal
    ,   MoveUp
    ,   MoveDown
    ,   Fall
    ,   Dead
    ,   WaitAppear
    }
    enum AnimationState {
        None
    ,   Appear
    ,   Pose
    ,   Walk
    ,   Ladder
    ,   Fall
    ,   Miss
    ,   WaitAppear
    }

    public AIState m_AIState;
    public State m_State;

    Animator m_Animator;
    AnimationState m_AnimationState;
    /// <summary>
    /// 0 leaves the sprite unrotated; any other value turns it 180 degrees about Y.
    /// TransMoveHorizontal sets 1 for rightward moves.
    /// </summary>
    int m_Direction;
    /// <summary>
    /// When false, DoUpdate sets the animator speed to 0, freezing the current frame;
    /// AIStateDirection clears it when no move is possible.
    /// </summary>
    bool m_bPlayingAnimation;
    /// <summary>
    /// Only the sign of x is used, as the step direction in StateMoveHorizontal.
    /// </summary>
    Vector3 m_vMove;
    /// <summary>
    /// Cell-centred position recorded by CorrectWorldPosition and restored by TransAppear.
    /// </summary>
    Vector3 m_vRespawnPoint;
    /// <summary>
    /// Only slot 0 is used, as the frame countdown for the Appear, Dead and WaitAppear states.
    /// </summary>
    int[] m_Frames = new int[4];

    /// <summary>
    /// Starts in Wait, so the first update requests a direction decision and that decision runs on
    /// the second update.
    /// </summary>
    void Start() {
        m_Animator = GetComponent<Animator>();
        m_AIState = AIState.None;
        m_State = EnemyBehaviour.State.Wait;
        m_AnimationState = AnimationState.None;
        m_Direction = 0;
        m_bPlayingAnimation = true;
    }

    /// <summary>
    /// Moves the enemy to its cell centre and records that position as the point TransAppear
    /// teleports back to.
    /// </summary>
    public void CorrectWorldPosition() {
        InnerCorrectWorldPosition();
        m_vRespawnPoint = transform.position;
    }

    /// <summary>
    /// Moves a cell corner, as returned by FieldInfo.SnapGrid, half a cell right and down to the
    /// cell centre; corner (-320, 240) becomes (-304, 224).
    /// </summary>
    void InnerCorrectWorldPosition() {
        Vector3 vPosition = transform.position;
        vPosition.x += 16.0f;
        vPosition.y -= 16.0f;
        transform.position = vPosition;
    }

    protected override void DoUpdate() {
        // 敵レイヤーの現在位置をクリア
        {
            // Clearing its own cell first stops the look-ahead checks in the state handlers from
            // treating this enemy as an obstacle.
            var grid = FieldInfo.GetGridPositionFromWorldPosition(transform.position.x, transform.position.y);
            GameManagerBehaviour.Instance.SetGridOnEnemyLayer(grid.First, grid.Second, 0);
        }

        // Compared after the AI and the state handler have run, so a Trans* call that changes the
        // animation state triggers one Play.
        var savedAnimationState = m_AnimationState;

        // Aiの決定
        switch (m_AIState) {
            case AIState.Direction:
                AIStateDirection();
                break;
        }
        // The request is consumed here; the handlers below may set Direction again to ask for a
        // decision on the next frame.
        m_AIState = AIState.None;

        // Runs after the AI, so a state chosen by AIStateDirection takes its first step in the
        // same frame.
        switch (m_State) {
            case EnemyBehaviour.State.Appear:
                StateAppear();
                break;
            case EnemyBehaviour.State.Wait:
                StateWait();
                break;
            case EnemyBehaviour.State.MoveHorizontal:
                StateMoveHorizontal();
                break;
            case EnemyBehaviour.State.MoveUp:
                StateMoveUp();
                break;
            case EnemyBehaviour.State.MoveDown:
                StateMoveDown();
                break;
            case EnemyBehaviour.State.Fall:
                StateFall();
                break;
            case EnemyBehaviour.State.Dead:
                StateDead();
                break;
            case EnemyBehaviour.State.WaitAppear:
                StateWaitAppear();
                break;
        }

        // 敵レイヤーへ書き込み
        {
            var grid = FieldInfo.GetGridPositionFromWorldPosition(transform.position.x, transform.position.y);
            // Marks the cell occupied after moving, so other enemies' look-ahead checks see it as
            // taken.
            GameManagerBehaviour.Instance.SetGridOnEnemyLayer(grid.First, grid.Second, 1);
        }

        // m_Directionの反映
        if (m_Direction == 0) {
            transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        } else {
            transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
        }

        // アニメーションの更新
        if (m_bPlayingAnimation) {
            m_Animator.speed = 1.0f;
        } else {
            m_Animator.speed = 0.0f;
        }
        if (m_AnimationState != savedAnimationState) {
            // TransAppear plays Appear directly, so that clip bypasses this check.
            m_Animator.Play(animationName[m_AnimationState]);
        }
    }

    /// <summary>
    /// Picks the next movement state from the current cell, the offset from the cell centre and
    /// CheckMoveDirection. Climbing and falling start only when horizontally centred, and sideways
    /// moves only when vertically centred.
    /// </summary>
    void AIStateDirection() {
        m_bPlayingAnimation = true;

        var gridPosition = FieldInfo.GetGridPositionFromWorldPosition(transform.position.x, transform.position.y);
        var gx = gridPosition.First;
        var gy = gridPosition.Second;

        var vOffset = FieldInfo.GetGridOffset(transform.position);
        // True when horizontally centred on the cell; gridOffsetY does the same for the vertical
        // axis.
        var gridOffsetX = vOffset.x == 0.0f;
        var gridOffsetY = vOffset.y == 0.0f;

        // 地面に接していない
        if  (   !GameManagerBehaviour.Instance.IsEnableRidingBlockWithEnemy(gx, gy + 1)
            &&  !GameManagerBehaviour.Instance.CanGetCaught(gx, gy)) {
            TransFall();
            return;
        }

        var direction = CheckMoveDirection(gx, gy);
        switch (direction) {
            case MoveDirection.Up:
                if (gridOffsetX) {
                    TransMoveUp();
                    return;
                } else if(gridOffsetY) {
                    // On a row but not horizontally centred, so the enemy steps toward the centre
                    // first. A negative offset means it is left of centre, so it moves right (+1).
                    if (vOffset.x < 0.0f) {
                        TransMoveHorizontal(1);
                    } else {
                        TransMoveHorizontal(-1);
                    }
                    return;
                }
                // Off-centre on both axes: leave the switch and stop.
                break;

            case MoveDirection.Down:
                if (gridOffsetX) {
                    TransMoveDown();
                    return;
                } else if (gridOffsetY) {
                    if (vOffset.x < 0.0f) {
                        TransMoveHorizontal(1);
                    } else {
                        TransMoveHorizontal(-1);
                    }
                    return;
                }
                break;

            case MoveDirection.Left:
                if (gridOffsetY) {
                    TransMoveHorizontal(-1);
                    return;
                }
                break;

            case MoveDirection.Right:
                if (gridOffsetY) {
                    TransMoveHorizontal(1);
                    return;
                }
                break;

            case MoveDirection.Fall:
                if (gridOffsetX) {
                    TransFall();
                    return;
                } else if (gridOffsetY) {
                    if (vOffset.x < 0.0f) {
                        TransMoveHorizontal(1);
                    } else {
                        TransMoveHorizontal(-1);
                    }
                    return;
                }
                break;
        }

        // 何かおかしいので停止
        m_State = State.Wait;
        m_bPlayingAnimation = false;
    }

    /// <summary>
    /// Counts cells walked in steps of ix until it reaches a cell with no support below or a ladder
    /// below, meaning a way down. It returns int.MaxValue if an unmovable cell or the field edge
    /// comes first. For example, from x=5 with ix=-1: if cell 4 is walkable with floor below and
    /// cell 3 is walkable with a ladder below, it returns 2.
    /// </summary>
    int GetDistanceBeDown(int x, int y, int ix) {
        var i = 0;
        while (true) {
            if (x < 0 || FieldInfo.width <= x) {
                return int.MaxValue;
            }
            x += ix;
            ++i;
            // 移動不可の場合は終了
            if (!GameManagerBehaviour.Instance.IsEnableMoving(x, y)) {
                return int.MaxValue;
            }
            // 下りへ辿り着く場合、即座に抜ける
            if (!GameManagerBehaviour.Instance.IsEnableRidingBlock(x, y + 1) || GameManagerBehaviour.Instance.GetGrid(x, y + 1) == FieldInfo.GRID_LADDER_000) {
                return i;
            }
        }
    }

    /// <summary>
    /// Same walk as GetDistanceBeDown, but it stops at a ladder cell whose cell above is movable,
    /// meaning a way up.
    /// </summary>
    int GetDistanceBeUp(int x, int y, int ix) {
        var i = 0;
        while (true) {
            if (x < 0 || FieldInfo.width <= x) {
                return int.MaxValue;
            }
            x += ix;
            ++i;
            // 移動不可の場合は終了
            if (!GameManagerBehaviour.Instance.IsEnableMoving(x, y)) {
                return int.MaxValue;
            }
            // 上りへ辿り着く場合、即座に抜ける
            if (GameManagerBehaviour.Instance.GetGrid(x, y) == FieldInfo.GRID_LADDER_000 && GameManagerBehaviour.Instance.IsEnableMoving(x, y - 1)) {
                return i;
            }
        }
    }

    /// <summary>
    /// Grid y grows downward, so gy &lt; py means the player is below. The method first prefers a
    /// direct ladder move, then the side with the shorter walk to a way down or up, with ties going
    /// Right. Only when neither side has a route does it step sideways toward the player.
    /// </summary>
    MoveDirection CheckMoveDirection(int gx, int gy) {
        var playerPosition = GameManagerBehaviour.Instance.GetPlayerGridPosition();
        var px = playerPosition.First;
        var py = playerPosition.Second;

        // 下にプレイヤーが存在する場合
        if (gy < py) { // プレイヤーが自分より下
            // A ladder directly below with nothing on the moving-object layer there: climb down.
            if(GameManagerBehaviour.Instance.GetGrid(gx, gy + 1) == FieldInfo.GRID_LADDER_000 && GameManagerBehaviour.Instance.GetGridOnMovingObjectLayer(gx, gy + 1) == 0) {
               return MoveDirection.Down;
            }else if(GameManagerBehaviour.Instance.GetGrid(gx, gy) == FieldInfo.GRID_LADDER_000 && GameManagerBehaviour.Instance.IsEnableMoving(gx, gy + 1)) { // はじめからしがみ付いている場合
               return MoveDirection.Fall;
            } else {
            var dl = GetDistanceBeDown(gx, gy, -1);
            var dr = GetDistanceBeDown(gx, gy, 1);
                // Both sides at int.MaxValue means no route down, so control falls through to the
                // sideways checks.
                if (dl != int.MaxValue || dr != int.MaxValue) {
                    if (dl < dr) {
                        return MoveDirection.Left;
                    } else {
                        return MoveDirection.Right;
                    }
                }
            }
        } else if (gy > py) { // プレイヤーが自分より上
            // Climbing uses the enemy-specific movability check for the cell above.
            if (GameManagerBehaviour.Instance.GetGrid(gx, gy) == FieldInfo.GRID_LADDER_000 && GameManagerBehaviour.Instance.IsEnableMovingWithEnemy(gx, gy - 1)) {
                return MoveDirection.Up;
            } else {
                var dl = GetDistanceBeUp(gx, gy, -1);
                var dr = GetDistanceBeUp(gx, gy, 1);
                if (dl != int.MaxValue || dr != int.MaxValue) {
                    if (dl < dr) {
                        return MoveDirection.Left;
                    } else {
                        return MoveDirection.Right;
                    }
                }
            }
        }

        // プレイヤーが隣に居る場合、真横に移動を試みる
        if (px < gx && GameManagerBehaviour.Instance.IsEnableMoving(gx - 1, gy)) {
            return MoveDirection.Left;
        }
        if (gx < px && GameManagerBehaviour.Instance.IsEnableMoving(gx + 1, gy)) {
            return MoveDirection.Right;
        }
        return MoveDirection.None;
    }

    /// <summary>
    /// Steps mx*moveSpeed sideways if the point half a cell ahead is movable and free of enemies.
    /// From a centre that point lies exactly on the neighbour's edge: centre x -304 plus 16 gives
    /// -288, which is grid 1. The method returns false without moving when another enemy is ahead,
    /// and snaps to the cell centre when terrain blocks it.
    /// </summary>
    bool MoveHorizontal(float mx) {
        // 1フレーム先に行けるか調べる
        var grid = transform.position + new Vector3(mx * (FieldInfo.gridSize / 2), 0.0f, 0.0f);
        if (GameManagerBehaviour.Instance.IsEnableMoving(grid)) {
            if (GameManagerBehaviour.Instance.GetGridOnEnemyLayer(grid) != 0) {
                return false;
            }
            transform.position += new Vector3(mx * moveSpeed, 0.0f, 0.0f);
        } else {
            var snaped = FieldInfo.SnapGrid(transform.position);
            transform.position = snaped;
            InnerCorrectWorldPosition();
            return false;
        }
        return true;
    }

    // 移動系　やられ判定
    void CheckDeath() {
        // Uses the cell containing the position after this frame's move; a death point or any
        // nonzero moving-object entry there kills the enemy.
        var gridPosition = FieldInfo.GetGridPositionFromWorldPosition(transform.position.x, transform.position.y);
        var gx = gridPosition.First;
        var gy = gridPosition.Second;
        if (GameManagerBehaviour.Instance.IsDeathPoint(gx, gy)) {
            TransDeath();
            return;
        }
        if (GameManagerBehaviour.Instance.GetGridOnMovingObjectLayer(gx, gy) != 0) {
            TransDeath();
        }
    }
    /// <summary>
    /// Snaps to the corner of the containing cell, then offsets to that cell's centre.
    /// </summary>
    void SnapGrid() {
        var snaped = FieldInfo.SnapGrid(transform.position);
        transform.position = snaped;
        InnerCorrectWorldPosition();
    }

    public void OnFinishAppear() {
        m_Frames[0] = 0;
    }
    public void OnFinishDeath() {

    }
    public void OnFinishWaitAppear() {
        m_Frames[0] = 0;
    }


    /// <summary>
    /// Teleports to the respawn point and starts a 60-frame countdown. Appear is played directly
    /// because m_AnimationState still holds WaitAppear until the countdown ends and sets Pose.
    /// </summary>
    void TransAppear() {
        m_State = State.Appear;
        transform.position = m_vRespawnPoint;
        m_Frames[0] = 60;
        m_AIState = AIState.None;
        m_Animator.Play("Appear");
        }
    /// <summary>
    /// Positive x sets m_Direction to 1 (rotated sprite); zero or negative x sets 0.
    /// </summary>
    void TransMoveHorizontal(int x) {
        m_State = State.MoveHorizontal;
        m_vMove = new Vector3(x, 0,0);
        if(x > 0) {
            m_Direction = 1;
        } else {
            m_Direction = 0;
        }
        m_AnimationState = AnimationState.Walk;
    }
    void TransFall() {
        m_State = State.Fall;
        m_AnimationState = AnimationState.Fall;
    }
    void TransMoveDown() {
        m_State = State.MoveDown;
        m_AnimationState = AnimationState.Ladder;
    }
    void TransMoveUp() {
        m_State = State.MoveUp;
        m_AnimationState = AnimationState.Ladder;
    }
    /// <summary>
    /// Starts the 30-frame death countdown and drops any pending AI request.
    /// </summary>
    void TransDeath() {
        m_State = State.Dead;
        m_AIState = AIState.None;
        m_Frames[0] = 30;
        m_AnimationState = AnimationState.Miss;
    }
    void TransWaitAppear() {
        m_State = State.WaitAppear;
        m_AIState = AIState.None;
        m_Frames[0] = 30;
        m_AnimationState = AnimationState.WaitAppear;
    }


    /// <summary>
    /// Clears m_AIState every frame during the countdown, so no decision runs while appearing. At 0
    /// it switches to Pose and requests the first decision.
    /// </summary>
    void StateAppear() {
        m_AIState = AIState.None;

        m_Frames[0]--;
        if (m_Frames[0] == 0) {
            m_AIState = AIState.Direction;
            m_AnimationState = AnimationState.Pose;
        }
    }
    /// <summary>
    /// Requests a decision every frame, so an enemy stopped by AIStateDirection keeps
    /// re-evaluating.
    /// </summary>
    void StateWait() {
        m_AIState = AIState.Direction;

        CheckDeath();
    }
    void StateMoveHorizontal() {

        m_AIState = AIState.None;
        // Blocked by terrain or by another enemy: ask for a new direction on the next frame.
        if (!MoveHorizontal(Mathf.Sign(m_vMove.x))) {
            m_AIState = AIState.Direction;
            CheckDeath();
            return;
        }
        // Each cell centre is a decision point; at 2 units per frame, that is every 16 frames.
        if (FieldInfo.GetGridOffset(transform.position).x == 0.0f) {
            m_AIState = AIState.Direction;
        }

        CheckDeath();
    }
    void StateMoveUp() {
        m_AIState = AIState.None;
        // まず横軸を合わせる
        var voffset = FieldInfo.GetGridOffset(transform.position);
        // Off-centre horizontally: this frame goes to a sideways step, and climbing waits for a
        // later frame.
        if (voffset.x != 0.0f) {
            MoveHorizontal(Mathf.Sign(voffset.x));
            return;
        }

        // 1フレーム先に行けるか調べる
        var grid = transform.position + new Vector3(0.0f, FieldInfo.gridSize / 2, 0.0f);
        var gridOrg = FieldInfo.GetGridPositionFromWorldPosition(grid.x, grid.y);
        if (GameManagerBehaviour.Instance.IsEnableMoving(grid)) {
            if (GameManagerBehaviour.Instance.GetGridOnEnemyLayer(grid) != 0) {
                m_AIState = AIState.Direction;
                return;
            }
            transform.position += new Vector3(0.0f, moveSpeed, 0.0f);
        } else {
            SnapGrid();
            m_AIState = AIState.Direction;
            return;
        }

        // Grid位置に辿り着いた場合、Directionステートに移行する
        voffset = FieldInfo.GetGridOffset(transform.position);
        if (voffset.y == 0.0f) {
            m_AIState = AIState.Direction;
        }

        CheckDeath();
    }
    void StateMoveDown() {
        m_AIState = AIState.None;
        var voffset = FieldInfo.GetGridOffset(transform.position);
        if (voffset.x != 0.0f) {
            MoveHorizontal(Mathf.Sign(voffset.x));
            return;
        }

        // 1フレーム先に行けるか調べる
        var grid = transform.position + new Vector3(0.0f, -FieldInfo.gridSize / 2, 0.0f);
        var gridOrg = FieldInfo.GetGridPositionFromWorldPosition(grid.x, grid.y);
        // A ladder in the target cell also allows descent when IsEnableMoving reports false there.
        if (GameManagerBehaviour.Instance.IsEnableMoving(grid) || GameManagerBehaviour.Instance.GetGrid(gridOrg.First, gridOrg.Second) == FieldInfo.GRID_LADDER_000) {
            if (GameManagerBehaviour.Instance.GetGridOnEnemyLayer(grid) != 0) {
                m_AIState = AIState.Direction;
                return;
            }
            transform.position += new Vector3(0.0f, -dropSpeed, 0.0f);
        } else {
            SnapGrid();
            m_AIState = AIState.Direction;
            return;
        }

        // Grid位置に辿り着いた場合、Directionステートに移行する
        voffset = FieldInfo.GetGridOffset(transform.position);
        if (voffset.y == 0.0f) {
            m_AIState = AIState.Direction;
        }

        CheckDeath();
    }
    /// <summary>
    /// Does not clear m_AIState itself, because DoUpdate already reset it before calling this
    /// handler.
    /// </summary>
    void StateFall() {
        var voffset = FieldInfo.GetGridOffset(transform.position);
        if (voffset.x != 0.0f) {
            if (!MoveHorizontal(Mathf.Sign(voffset.x))) {
                m_AIState = AIState.Direction;
                SnapGrid();
            }
            CheckDeath();
            return;
        }

        var grid = transform.position + new Vector3(0.0f, -FieldInfo.gridSize / 2, 0.0f);
        // Ground half a cell below: land, snap to the centre and let the AI choose the next move.
        if (GameManagerBehaviour.Instance.IsEnableRidingBlock(grid)) {
            m_AIState = AIState.Direction;
            SnapGrid();
            CheckDeath();
            return;
        }
        // Another enemy below: hold position this frame instead of overlapping it.
        if (GameManagerBehaviour.Instance.GetGridOnEnemyLayer(grid) == 0) {
            transform.position += new Vector3(0.0f, -dropSpeed, 0.0f);
        }

        // Grid位置に辿り着いた場合、Directionステートに移行する
        voffset = FieldInfo.GetGridOffset(transform.position);
        if (voffset.y == 0.0f) {
            m_AIState = AIState.Direction;
        }

        CheckDeath();
    }

    /// <summary>
    /// After 30 frames of the Miss animation, moves on to WaitAppear.
    /// </summary>
    void StateDead() {
        m_Frames[0]--;
        if (m_Frames[0] == 0) {
            TransWaitAppear();
        }
    }
    /// <summary>
    /// After 30 more frames, respawns through TransAppear; a full cycle from death to control is 30
    /// + 30 + 60 frames.
    /// </summary>
    void StateWaitAppear() {
        m_Frames[0]--;
        if (m_Frames[0] == 0) {
            TransAppear();
        }
    }
}
