/*
 * Drives the player character as a frame-by-frame state machine on the stage grid. Each DoUpdate
 * first lets the current input mode queue a one-shot transition in m_Trans, then runs that
 * transition's entry actions, clears it, and runs the handler of the persistent m_State. A handler
 * can queue a further transition, which is applied on the next frame. Grid queries and world
 * changes go through the GameManagerBehaviour singleton and FieldInfo, and the player's position
 * is sent back to the manager every frame. Facing, animator speed and the animation clip are set
 * last, from the fields the handlers changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerBehaviour : BaseGameObject, IMapObject
{
    /// <summary>
    /// Animator state name for each AnimationState. DoUpdate looks up and plays an entry only when
    /// the state differs from the one at the start of the frame, so assigning the same state again
    /// does not restart the clip.
    /// </summary>
    private Dictionary<AnimationState, string> animationName = new Dictionary<AnimationState, string>
    {
        { AnimationState.Pose, "Pose" },
        { AnimationState.Walk, "Walk" },
        { AnimationState.Ladder, "Ladder" },
        { AnimationState.Fall, "Fall" },
        { AnimationState.Magic, "Magic" },
        { AnimationState.Push, "Push" },
        { AnimationState.Miss, "Miss" },
        { AnimationState.Clear, "Clear" }
    };

    private InputState m_InputState;

    /// <summary>
    /// One-shot requests that a handler sets to ask for a state change. DoUpdate runs the matching
    /// entry actions once and then resets the value to None, so each request acts for a single
    /// frame.
    /// </summary>
    enum Trans
    {
		None, 
		FadeIn, Start, 
		MoveRight000, MoveLeft000, MoveUp000, MoveDown000,
		Drop000,
		DigRight000, DigLeft000,
		PushRight000, PushLeft000,
        Wait000, Move000,
        Miss000,
		Clear000,
    }
    private Trans m_Trans;

    [SerializeField]
    private State m_State;

    /// <summary>
    /// Loaded into m_Frames[0] on a move or drop. At MOVE_SPEED, 8 frames of 4 units each add up to
    /// 32 units.
    /// </summary>
    const int MOVE_FRAME = 8;
    const float MOVE_SPEED = 4;  // 毎フレームの移動量
    private AnimationState m_AnimationState;

    /// <summary>
    /// 0 faces left with no rotation. 1 faces right, which DoUpdate draws by turning the transform
    /// 180 degrees around Y.
    /// </summary>
    private int m_Direction;
   
	private bool m_bPlayingAnimation;

	private VirtualInputDevice m_InputDevice = new VirtualInputDevice();

	const int DIG_FRAME = 16;

	/// <summary>
	/// None ignores input, while Movable runs InputStateMovable at the start of the next DoUpdate.
	/// Code that queues a transition from outside the input pass sets None, so the input pass
	/// cannot overwrite the request before it is applied.
	/// </summary>
	enum InputState 
	{
		None, Movable, 
	}

	/// <summary>
	/// Persistent mode whose handler runs every frame until an entry action in DoUpdate replaces
	/// it. Wait001 is the pause after a dig, Push000 the pause before a push and Push001 the
	/// animation after it.
	/// </summary>
	enum State
	{
        FadeIn,
        Start,

		Wait000, //	何もやってない。
		Wait001, //  掘る開始フレーム待ち。
	    Push000, //	押し開始フレーム待ち。
	    Push001, //  押し終了フレーム待ち。
	    Move000, //	移動。
	    Drop000, //	落ちる。
		Miss000, //	ミス中。
		Clear000, //	クリア中。
	}

    private enum AnimationState
    {
        None,
        Pose, Walk, Ladder, Fall, Magic, Push,
		Miss,
		Clear,
    };

    /// <summary>
    /// Frame counters. Only index 0 is used, as the countdown for dig, push and miss waits.
    /// </summary>
    int[] m_Frames = new int[4];

	/// <summary>
	/// +1 for a push to the right, -1 for one to the left. It scales the probe distance in
	/// StatePush000 and is passed to PushBlock.
	/// </summary>
	private int m_PushDir;
	/// <summary>
	/// Moving-object layer value of the block chosen by InputStateMovable. StatePush000 cancels the
	/// push when the cell ahead no longer holds this value.
	/// </summary>
	private int m_PushBlockIndex;

    public AudioClip SEMagic;
    public AudioClip SEPushBlock;

    private AudioSource m_AudioSource;
    private Vector3 m_vMove;

    private Animator m_Animator;

    private CircleCollider2D m_Collider;

    public GameObject MagicEffectPrefab;

    /// <summary>
    /// Added by CorrectWorldPosition to a grid-derived position. yWorldOffset is also the downward
    /// probe distance in IsOnFloor.
    /// </summary>
    const float xWorldOffset = 16.0f;
    const float yWorldOffset = -16.0f;
    public const int PUSH_WAIT_FRAME = 4;
    public const int PUSH_BLOCK_FRAME = 8;

    /// <summary>
    /// The player starts in FadeIn with input off. It stays there until OnFinishFadeIn queues Start
    /// and OnStartStage enables input.
    /// </summary>
    void Start()
    {
        m_Animator = GetComponent<Animator>();
        m_Collider = GetComponent<CircleCollider2D>();
        m_AudioSource = GetComponent<AudioSource>();
        m_bActionInStage = true;
		m_InputState = InputState.None;
		m_Trans = Trans.FadeIn;
        m_AnimationState = AnimationState.None;

        m_Direction = 0; // 左向き
        m_bPlayingAnimation = true;
    }

    /// <summary>
    /// Shifts the position by +16 on x and -16 on y, so (64, -96) becomes (80, -112). Callers use
    /// it right after converting a grid cell to world coordinates.
    /// </summary>
    public void CorrectWorldPosition()
    {
        Vector3 vPosition = transform.position;
        vPosition.x += xWorldOffset;
        vPosition.y += yWorldOffset;
        transform.position = vPosition;
    }

    protected override void DoUpdate()
    {
        // Device state is refreshed before anything reads the pushed or triggered bits this frame.
        m_InputDevice.Update();

		// Saved so the animator is told to play only when a handler changed the animation state.
		AnimationState prevAnimationState = m_AnimationState;

		// The input pass runs before the transition switch, so a transition it queues takes effect
		// in this same frame.
		switch ( m_InputState )
		{
		case InputState.None: break;
		case InputState.Movable: InputStateMovable(); break;
		}

		switch ( m_Trans )
		{
		case Trans.None: break;
        case Trans.FadeIn:
            {
                m_State = State.FadeIn;
                m_InputState = InputState.None;
                m_AnimationState = AnimationState.Pose;
            }
            break;
        case Trans.Start:
            {
                m_State = State.Start;
                m_InputState = InputState.None;
                m_Animator.Play("Start");
            }
            break;
        case Trans.MoveRight000:
		case Trans.MoveLeft000:
		case Trans.MoveUp000:
		case Trans.MoveDown000:
            {
				switch ( m_Trans )
				{
				default: break;
				case Trans.MoveRight000:
					m_vMove = new Vector3(1, 0, 0);

					m_Direction = 1;

                    TransMoveCommon();
                    m_AnimationState = AnimationState.Walk;
					break;
				case Trans.MoveLeft000:
					m_vMove = new Vector3(-1, 0, 0);

					m_Direction = 0;

                    TransMoveCommon();
                    m_AnimationState = AnimationState.Walk;
					break;
				case Trans.MoveUp000:
					m_vMove = new Vector3(0, 1, 0);

                    TransMoveCommon();
                    m_AnimationState = AnimationState.Ladder;
					break;
				case Trans.MoveDown000:
                    m_vMove = new Vector3(0, -1, 0);

                    TransMoveCommon();
                    m_AnimationState = AnimationState.Ladder;
					break;
				}
            }
            break;
        case Trans.Drop000:
            TransDrop();
            break;
        case Trans.DigRight000:
        case Trans.DigLeft000:
            m_Direction = (m_Trans == Trans.DigRight000) ? 1 : 0;
            TransDigCommon();
            break;
        case Trans.PushRight000:
        case Trans.PushLeft000:
            m_PushDir = (m_Trans == Trans.PushRight000) ? 1 : -1;
            m_Direction = (m_Trans == Trans.PushRight000) ? 1 : 0;
            TransPushCommon();
            break;
        case Trans.Wait000: m_State = State.Wait000; break;
        case Trans.Move000: m_State = State.Move000; break;
        case Trans.Miss000:
            m_State = State.Miss000;
            SingletonMonoBehaviour<GameManagerBehaviour>.Instance.OnFailed();
            m_Frames[0] = 30;
            m_AnimationState = AnimationState.Miss;
            break;
        case Trans.Clear000:
            m_State = State.Clear000;
            m_AnimationState = AnimationState.Clear;
            SingletonMonoBehaviour<GameManagerBehaviour>.Instance.OnStageClear();
            break;
		}

        // Cleared before the state handler runs, so any transition a handler queues waits for the
        // next frame.
        m_Trans = Trans.None;

		switch ( m_State )
		{
        case State.FadeIn:
            // フェードインの終了を待つ
			break;
        case State.Start:
            StateStart();
            break;
		case State.Wait000: StateWait000(); break;
		case State.Wait001: StateWait001(); break;
		case State.Push000: StatePush000(); break;
		case State.Push001: StatePush001(); break;
		case State.Move000: StateMove000(); break;
		case State.Drop000: StateDrop000(); break;
		case State.Miss000: StateMiss000(); break;
		case State.Clear000: StateClear(); break;
		}

        // The manager receives the final position after this frame's movement.
        SingletonMonoBehaviour<GameManagerBehaviour>.Instance.SetPlayerPosition(transform.position);

        if ( m_Direction == 0 )
        {
            transform.rotation = Quaternion.Euler( 0, 0, 0 );
        }
        else
        {
            transform.rotation = Quaternion.Euler( 0, 180, 0 );
        }
		// Animator speed 0 freezes the current clip, which InputStateMovable uses when the player
		// stands still.
		if ( m_bPlayingAnimation )
		{
			m_Animator.speed = 1;
		}
		else
		{
			m_Animator.speed = 0;
		}


        if (m_AnimationState != prevAnimationState)
        {
            m_Animator.Play( animationName[m_AnimationState] );
        }
    }

    /// <summary>
    /// 敵との衝突判定
    /// </summary>
    /// <returns><c>true</c>, if enemy collision was checked, <c>false</c> otherwise.</returns>
    private bool CheckEnemyCollision()
    {
        Vector2 colliderLocalPosition = transform.position;

        int layerMask = LayerMask.GetMask( "Enemy" );

        // Circle test at the collider's offset and radius, against the Enemy layer only.
        Collider2D enemyCollider = Physics2D.OverlapCircle( colliderLocalPosition + m_Collider.offset, m_Collider.radius, layerMask );
        if ( enemyCollider == null )
        {
            return false;
        }
        // Input is switched off so that next frame's input pass cannot replace the queued Miss000.
        m_Trans = Trans.Miss000;
        m_InputState = InputState.None;
        return true;
    }

    private void SnapGrid()
    {
        // Rounds the position to the grid through FieldInfo, then applies the same +16/-16
        // correction as other grid-derived positions.
        transform.position = FieldInfo.SnapGrid( transform.position );
        CorrectWorldPosition();
    }

    // 足元の左右を調べて、そこに乗れるならtrue。
    private bool IsOnFloor()
    {
        // Probes two points 4 units either side of the player's x and 16 units below it. Standing
        // half over an edge still counts as on the floor as long as one probe finds something
        // ridable.
        const float SPREAD = 4.0f;
        Vector3 origin = transform.position + new Vector3( SPREAD, yWorldOffset, 0 );
        if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableRidingBlockWithEnemy( origin ) ) return true;

        origin = transform.position + new Vector3( -SPREAD, yWorldOffset, 0 );

        return SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableRidingBlockWithEnemy( origin );
    }

    /// <summary>
    /// Checks, in order: treasure and door, an occupant of the player's own cell, falling, digging,
    /// up, down, right and left. The first rule that queues a transition returns. If no rule
    /// applies, the player goes to Wait000 with the animation frozen.
    /// </summary>
    private void InputStateMovable()
    {
        m_bPlayingAnimation = true;

        uint current = m_InputDevice.GetPushedBits();
        uint triggered = m_InputDevice.GetTriggeredBits();

        // Grid y grows downward: yGrid + 1 is the cell below and yGrid - 1 the cell above, while
        // MoveUp adds +1 to world y.
        Pair<int, int> cur = FieldInfo.GetGridPositionFromWorldPosition( transform.position.x, transform.position.y );

        int xGrid = cur.First;
        int yGrid = cur.Second;

        Vector3 vOffset = FieldInfo.GetGridOffset( transform.position );

        // Exact equality is used, so these flags are true only when the position lies exactly on a
        // cell's centre line.
        bool bCenterX = vOffset.x == 0;
        bool bCenterY = vOffset.y == 0;

        // 宝箱チェック
        if (bCenterX && bCenterY)
        {
            // A treasure is collected and the checks continue. The door ends the stage only once
            // the manager reports that no treasure is left.
            int grid = SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGrid( xGrid, yGrid );
            if (grid == FieldInfo.GRID_TREASURE_000) // 宝箱
            {
                SingletonMonoBehaviour<GameManagerBehaviour>.Instance.ObtainTreasure( xGrid, yGrid );
            }else if (!SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsExistTreasure())
            {
                if (grid == FieldInfo.GRID_DOOR_000) // 扉
                {
                    m_Trans = Trans.Clear000;
                    return;
                }
            }
        }

        // 手前にヤツがいた
        if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGridOnMovingObjectLayer( xGrid, yGrid ) != 0 )
        {
            // Any non-zero value in the player's own cell on the moving-object layer is a miss,
            // including a push block that is resting or falling there.
            m_Trans = Trans.Miss000;
            return;
        }

        // センターにいた 落下判定
        if ( bCenterX && bCenterY )
        {

            // Checked only at a cell centre. With nothing ridable below and nowhere to be caught,
            // the player starts to fall.
            if ( !SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableRidingBlockWithEnemy( xGrid, yGrid + 1 )
                && !SingletonMonoBehaviour<GameManagerBehaviour>.Instance.CanGetCaught( xGrid, yGrid ) )
            {
                m_Trans = Trans.Drop000;
                return;
            }
        }

		// 掘りチェック
		if ( (triggered & (VirtualKeyCode.bit_DigRight | VirtualKeyCode.bit_DigLeft)) != 0 )
		{
			// Digging reads the triggered bits rather than the pushed ones. When both dig bits are
			// set, the right one wins. The target is the cell diagonally below in the chosen
			// direction, and its grid value is handed to ChangeHidingBlock before the dig
			// transition is queued.
			bool bLeft = true;

			int nDir = -1;
			if ( (triggered & VirtualKeyCode.bit_DigRight) != 0 )
			{
				nDir = 1;

				bLeft = false;
			}

			if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableDiggable( xGrid + nDir, yGrid + 1 ) )
            {
                int index = SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGrid( xGrid + nDir, yGrid + 1 );

                SingletonMonoBehaviour<GameManagerBehaviour>.Instance.ChangeHidingBlock(index);
                if (bLeft)
                {
                    m_Trans = Trans.DigLeft000;
                }
                else
                {
                    m_Trans = Trans.DigRight000;
                }
                return;
            }
        }

		// Up climbs from a ladder cell. At the centre it climbs only when the cell above can be
		// entered, and between cells it always climbs. When off-centre in x, the player first
		// walks back toward the ladder's centre line. Standing above a ladder with a negative y
		// offset also climbs.
		if ( (current & VirtualKeyCode.bit_Up) != 0 ) // 上押した
		{
			// 梯子にいる
			if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGrid( xGrid, yGrid ) == FieldInfo.GRID_LADDER_000 )
			{
				if ( bCenterX ) // 梯子中心
				{
					if ( bCenterY )
					{
						if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableMoving( xGrid, yGrid - 1 ) ) // 上が移動可能(梯子でないブロックないしヤツがいない)
						{
							// 上に行く
							m_Trans = Trans.MoveUp000;
							return;
						}
					}
					else // 梯子移動中、または障害ブロックに埋れている
					{
						// 上に行く
						m_Trans = Trans.MoveUp000;
						return;
					}
				}
				else // 梯子行ってるときはX軸を戻す
				{
					if ( bCenterY )
					{
						if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableMoving( xGrid, yGrid - 1 ) )
						{
							if ( vOffset.x < 0 ) // 右にずれている
							{
								m_Trans = Trans.MoveRight000; // 右に戻る
							}
							else // 左にずれている
							{
								m_Trans = Trans.MoveLeft000;
							}
							return;
						}
					}
				}
			}
			else if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGrid( xGrid, yGrid + 1 ) == FieldInfo.GRID_LADDER_000 )
			{
                // 落下中で梯子の橋に行った
                if ( vOffset.y < 0 )
                {
                    // 上に行く
                    m_Trans = Trans.MoveUp000;
                    return;
                }
            }
        }

		// 下押したら
		if ( (current & VirtualKeyCode.bit_Down) != 0 )
		{
			// At a centre, down needs a ladder below or under the player, plus room below.
			// Off-centre in y, the player keeps descending. Off-centre in x, the player first
			// walks back to the centre line when the ladder below or the player's own ladder
			// allows it.
			if ( bCenterX ) // 梯子中心
			{
				if ( bCenterY )
				{
					if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGrid( xGrid, yGrid + 1 ) == FieldInfo.GRID_LADDER_000 // 下が梯子
					  && SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableMovingWithEnemy( xGrid, yGrid + 1 ) )
					{
						m_Trans = Trans.MoveDown000;
						return;
					}
					else if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGrid( xGrid, yGrid ) == FieldInfo.GRID_LADDER_000 // 自分の足元が梯子
				          && SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableMovingWithEnemy( xGrid, yGrid + 1 ) )
					{
						m_Trans = Trans.MoveDown000;
						return;
					}
				}
				else // 埋もれてるとか
				{
                    m_Trans = Trans.MoveDown000;
                    return;
				}
			}
			else if ( bCenterY )
			{
				// 下が梯子だったら
                if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGrid( xGrid, yGrid + 1 ) == FieldInfo.GRID_LADDER_000 )
                {
                    if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGridOnMovingObjectLayer( xGrid, yGrid + 1 ) == 0 )
                    {
                        if ( vOffset.x < 0 ) // 右にずれている
					    {
						    m_Trans = Trans.MoveRight000; // 右に戻る
					    }
					    else // 左にずれている
					    {
						    m_Trans = Trans.MoveLeft000;
					    }
					    return;
                    }
				}
				if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGrid( xGrid, yGrid ) == FieldInfo.GRID_LADDER_000 ) // 自分が梯子
				{
					if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableMovingWithEnemy( xGrid, yGrid + 1 ) )
					{
                        if ( vOffset.x < 0 ) // 右にずれている
					    {
						    m_Trans = Trans.MoveRight000; // 右に戻る
					    }
					    else // 左にずれている
					    {
						    m_Trans = Trans.MoveLeft000;
					    }
					    return;
					}
				}
			}
		}

		// 右
		if ( (current & VirtualKeyCode.bit_Right) != 0 )
		{
			// Right from a cell's centre row probes 16 units ahead. The player walks if that point
			// is free. Otherwise they push a resting block (a positive layer value) that the
			// manager says can move right.
			if ( bCenterY )
			{
				Vector3 vEyePos = transform.position;
                vEyePos.x += xWorldOffset;
                if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableMoving( vEyePos ) )
                {
                    m_Trans = Trans.MoveRight000;
                    return;
                }

                int blockIndex = SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGridOnMovingObjectLayer( vEyePos );
                if ( blockIndex > 0 )
                {
                    if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsBlockEnablePush( blockIndex, +1 ) )
				    {
					    m_PushBlockIndex = blockIndex;

					    m_Trans = Trans.PushRight000;
					    return;
				    }
			    }
			}
			else if ( bCenterX ) // 梯子行ってるときはY軸を戻す
			{
				// On a ladder between rows, sideways input moves the player vertically back to the
				// centre row when the side cell is free or holds a pushable block, so the walk or
				// push can start from there.
				if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableMoving( xGrid + 1, yGrid ) )
				{
					if ( vOffset.y < 0 )
					{
						m_Trans = Trans.MoveUp000;
					}
					else
					{
						m_Trans = Trans.MoveDown000;
					}
					return;
				}
				else 
				{
                    const float CENTER_X = 16;
                    Vector3 vEyePos = transform.position;
                    vEyePos.x += CENTER_X;
                    int blockIndex = SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGridOnMovingObjectLayer( vEyePos );
                    if ( blockIndex > 0 )
                    {
                        if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsBlockEnablePush( blockIndex, +1 ) )
					    {
						    if ( vOffset.y < 0 )
						    {
							    m_Trans = Trans.MoveUp000;
						    }
						    else
						    {
							    m_Trans = Trans.MoveDown000;
						    }
						    return;
					    }
				    }
                }
			}
		}

		// 左
		if ( (current & VirtualKeyCode.bit_Left) != 0 )
		{
			// The same as the right-hand rules, mirrored, with the probe placed 17 units to the
			// left.
			if ( bCenterY )
			{
                const float LEFT_EYE_X = 17;
                Vector3 vEyePos = transform.position;
                vEyePos.x -= LEFT_EYE_X;
                if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableMoving( vEyePos ) )
                {
                    m_Trans = Trans.MoveLeft000;
                    return;
                }

                int blockIndex = SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGridOnMovingObjectLayer( vEyePos );
                if ( blockIndex > 0 )
                {
                    if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsBlockEnablePush( blockIndex, -1 ) )
				    {
					    m_PushBlockIndex = blockIndex;

					    m_Trans = Trans.PushLeft000;
					    return;
				    }
			    }
			}
			else if ( bCenterX ) // 梯子行ってるときはY軸を戻す
			{
                if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsEnableMoving( xGrid - 1, yGrid ) )
				{
					if ( vOffset.y < 0 )
					{
						m_Trans = Trans.MoveUp000;
					}
					else
					{
						m_Trans = Trans.MoveDown000;
					}
					return;
				}
				else
				{
                    const float LEFT_EYE_X = 17;
                    Vector3 vEyePos = transform.position;
                    vEyePos.x -= LEFT_EYE_X;
                    int blockIndex = SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGridOnMovingObjectLayer( vEyePos );
                    if ( blockIndex > 0 )
                    {
                        if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.IsBlockEnablePush( blockIndex, -1 ) )
					    {
						    if ( vOffset.y < 0 )
						    {
							    m_Trans = Trans.MoveUp000;
						    }
						    else
						    {
							    m_Trans = Trans.MoveDown000;
						    }
						    return;
					    }
				    }
                }
			}
		}

		// No rule matched, so the player waits in place with the animator frozen.
		m_Trans = Trans.Wait000;
		m_bPlayingAnimation = false;
	}

	private void InputStateMoving()
	{
	}

    /// <summary>
    /// Called when the fade-in ends. The Start transition plays the Start clip with input still
    /// off.
    /// </summary>
    public void OnFinishFadeIn()
    {
        m_Trans = Trans.Start;    
    }

    /// <summary>
    /// Enables input and plays the Pose clip directly.
    /// </summary>
    public void OnStartStage()
    {
        m_InputState = InputState.Movable;
        m_Animator.Play( "Pose" );
    }

    // 移動系遷移処理共通
    private void TransMoveCommon()
	{
		// Sets the frame counter and Move000. The caller sets m_vMove, the facing and the walk or
		// ladder animation.
		m_Frames[0] = MOVE_FRAME;

		m_State = State.Move000;
    }

	/// <summary>
	/// Enters Drop000 with the Fall animation. StateDrop000 then moves the player 4 units per
	/// frame.
	/// </summary>
	private void TransDrop()
	{
		m_Frames[0] = MOVE_FRAME; // 落下速度

		m_State = State.Drop000;

        m_AnimationState = AnimationState.Fall;
    }

	/// <summary>
	/// Starts a dig pause of DIG_FRAME frames. It plays SEMagic, snaps the player to its cell's
	/// centre, switches to the Magic animation and spawns the effect.
	/// </summary>
	private void TransDigCommon()
	{
		m_Frames[0] = DIG_FRAME;

        m_AudioSource.PlayOneShot(SEMagic);

        m_State = State.Wait001;

        // 掘りブロックはグリッド上にいるときでないと呼ばれないのでグリッド座標をマシする
        Pair<int, int> cur = FieldInfo.GetGridPositionFromWorldPosition( transform.position.x, transform.position.y );

        transform.position = FieldInfo.GetWorldPositionFromGridPosition( cur.First, cur.Second );
        CorrectWorldPosition();

        m_AnimationState = AnimationState.Magic;


		Vector3 vMagicEffectCenterPosition = transform.position;

		// The effect sits 32 units down and 32 units toward the facing side. A right-facing player
		// at (80, -112) spawns it at (112, -144).
		const float offset = 32.0f;

		if ( m_Direction == 0 ) // 左
		{
			vMagicEffectCenterPosition += new Vector3( -offset, -offset );
		}
		else // 右
		{
            vMagicEffectCenterPosition += new Vector3( +offset, -offset );
        }
		GameObject.Instantiate( MagicEffectPrefab, vMagicEffectCenterPosition, Quaternion.identity );
    }

	/// <summary>
	/// Push000 counts PUSH_BLOCK_FRAME frames before the block actually moves.
	/// </summary>
	private void TransPushCommon()
	{
		m_Frames[0] = PUSH_BLOCK_FRAME;
        m_State = State.Push000;
    }

    private void StateStart()
    {
    }

    /// <summary>
    /// Re-enables input every frame. It starts a fall when nothing is underfoot and CanGetCaught is
    /// false for the current cell. The enemy check runs last.
    /// </summary>
    private void StateWait000()
	{
		m_InputState = InputState.Movable;

        // 何かに乗っていなければ
        if (!IsOnFloor())
        {
            Pair<int, int> cur = FieldInfo.GetGridPositionFromWorldPosition(transform.position.x, transform.position.y);

            int xGrid = cur.First;
            int yGrid = cur.Second;

            if ( !SingletonMonoBehaviour<GameManagerBehaviour>.Instance.CanGetCaught(xGrid, yGrid) )
            {

                m_InputState = InputState.None;
			    m_Trans = Trans.Drop000;
            }
		}

        CheckEnemyCollision();
    }

    /// <summary>
    /// Holds input off for DIG_FRAME frames, then reads the player's own cell. A diggable block
    /// there turns into a miss; otherwise input returns with the Pose animation.
    /// </summary>
    private void StateWait001()
	{
		m_InputState = InputState.None;

		// 掘りタイミング
		m_Frames[0]--;
		if ( m_Frames[0] <= 0 )
		{
			Pair<int, int> cur = FieldInfo.GetGridPositionFromWorldPosition( transform.position.x, transform.position.y );
			int xGrid = cur.First;
			int yGrid = cur.Second;

            // 掘れるかどうかは変化前に判定しておく
            int grid = SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGrid( xGrid, yGrid );
            if ( FieldInfo.IsDiggableBlock( grid ) )
            {
                m_Trans = Trans.Miss000;
            }
            else
            {
                m_InputState = InputState.Movable;
                m_AnimationState = AnimationState.Pose;
            }
		}

        CheckEnemyCollision();
    }

    /// <summary>
    /// Each frame, the push continues only while the cell 17 units ahead still holds
    /// m_PushBlockIndex and the key toward it is held. Otherwise input is re-enabled and the next
    /// input pass picks a new transition. After PUSH_BLOCK_FRAME frames, the manager pushes the
    /// block, SEPushBlock plays and Push001 starts.
    /// </summary>
    private void StatePush000()
	{
		m_InputState = InputState.None;


		Vector3 vEyePos = transform.position;

        // このブロックの押し用のブロックを判別する。
        const float PUSH_EYE_X = 17;
        vEyePos.x += PUSH_EYE_X * m_PushDir;

        if ( SingletonMonoBehaviour<GameManagerBehaviour>.Instance.GetGridOnMovingObjectLayer( vEyePos ) != m_PushBlockIndex )
		{
			m_InputState = InputState.Movable;
            return;
        }

		uint current = m_InputDevice.GetPushedBits();

		if ( m_PushDir == -1 )
		{
			if ( (current & VirtualKeyCode.bit_Left) == 0 )
			{
				m_InputState = InputState.Movable;
				return;
			}
		}
		else
		{
			if ( (current & VirtualKeyCode.bit_Right) == 0 )
			{
				m_InputState = InputState.Movable;
				return;
			}
		}

		m_Frames[0]--;
		if ( m_Frames[0] <= 0 )
		{
            m_State = State.Push001;
			// Reloaded so that Push001 plays the push animation for another 8 frames.
			m_Frames[0] = PUSH_BLOCK_FRAME;

            SingletonMonoBehaviour<GameManagerBehaviour>.Instance.PushBlock(m_PushBlockIndex, m_PushDir);
            m_AnimationState = AnimationState.Push;

            m_AudioSource.PlayOneShot(SEPushBlock);
        }
	}

    /// <summary>
    /// Input stays off until the counter runs out, then returns with Pose.
    /// </summary>
    private void StatePush001()
	{
		m_InputState = InputState.None;
		
		m_Frames[0]--;
        if ( m_Frames[0] <= 0 )
        {
            m_InputState = InputState.Movable;
            m_AnimationState = AnimationState.Pose;
        }

		CheckEnemyCollision();
    }

    // 移動中
    private void StateMove000()
    {
        // Steps 4 units along m_vMove and returns to input at once, so the input pass decides
        // again every frame whether to keep walking or stop.
        transform.position += m_vMove * MOVE_SPEED;

		m_InputState = InputState.Movable;

		CheckEnemyCollision();
    }

    /// <summary>
    /// Falls 4 units per frame, first sliding sideways to the x centre line if the player is off
    /// it. Input stays off until the player lands or reaches a cell centre.
    /// </summary>
    private void StateDrop000()
	{
		// 落下開始時は梯子・ブロック関係なく落下
		// 落下中にブロックまたは梯子の橋があったら止まる

		m_InputState = InputState.None;

		Vector3 vGridOffset = FieldInfo.GetGridOffset( transform.position );

		if ( vGridOffset.x != 0 ) // 梯子にいねえ
		{
			// Moves against the sign of the offset. This is the same convention as the input
			// rules, where a negative x offset leads to MoveRight.
			transform.position += new Vector3( -Mathf.Sign(vGridOffset.x), 0 ) * MOVE_SPEED;
		}
		else // 梯子に行ってる
		{
			transform.position += new Vector3( 0, -1 ) * MOVE_SPEED;
		}

		// 落下中に
		if ( IsOnFloor() )
		{
			// On landing, only y is snapped, to the cell's world y plus yWorldOffset; x keeps its
			// current value.
			Pair<int, int> cur = FieldInfo.GetGridPositionFromWorldPosition( transform.position.x, transform.position.y );

			Vector3 vWorldPosition = FieldInfo.GetWorldPositionFromGridPosition( cur.First, cur.Second );

			transform.position = new Vector3(transform.position.x, vWorldPosition.y + yWorldOffset, transform.position.z);

            m_InputState = InputState.Movable;

            m_AnimationState = AnimationState.Pose;
        }

        vGridOffset = FieldInfo.GetGridOffset( transform.position ); // 移動後のオフセットも調べる

		// 足場・梯子に止まったときも止まる
		if ( vGridOffset.x == 0 && vGridOffset.y == 0 )
		{
			// Control also returns at any exact cell centre, so the input pass can stop the fall
			// on a ladder or queue Drop000 again.
			m_InputState = InputState.Movable;
		}

		CheckEnemyCollision();
	}

	/// <summary>
	/// Keeps input off and counts m_Frames[0] down from the 30 set by the Miss000 transition.
	/// </summary>
	private void StateMiss000()
	{
		m_InputState = InputState.None;

		m_Frames[0]--;
	}

	/// <summary>
	/// Only keeps input off. The stage clear itself was reported to the manager on entry.
	/// </summary>
	private void StateClear()
	{
		m_InputState = InputState.None;
	}
}
