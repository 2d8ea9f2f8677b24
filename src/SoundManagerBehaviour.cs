/*
 * Acts as the scene-persistent sound singleton, holding an array of AudioPlayer wrappers around
 * AudioSources. PlayBGM stops the current player, moves to the next index (wrapping to 0) and
 * plays the clip there, so successive tracks rotate through the players. StopBGM, PauseBGM and
 * UnpauseBGM act only on the current index and do nothing before the first PlayBGM, since the
 * index is still -1.
 */
using UnityEngine;

/// <summary>
/// サウンドマネージャクラス
/// 
/// ゲーム全体のサウンドマネージャのスクリプト
/// 
/// SE,BGMの操作はすべてここを通す。
/// 
/// シーンをまたいで存在できるようにする
/// </summary>
public class SoundManagerBehaviour : SingletonGameObjectBehaviour<SoundManagerBehaviour>
{
    // BGMプレイヤー
    public AudioPlayer[] m_BGMPlayer;
    /// <summary>
    /// -1 means no BGM has been played yet; with two players, successive PlayBGM calls use index 0,
    /// 1, 0, 1.
    /// </summary>
    private int m_CurrentBGMIndex = -1;

    void Start()
    {
        //シーンをまたいで存在できるようにする
		DontDestroyOnLoad (gameObject);

		//初期化
		foreach (AudioPlayer audioPlayer in m_BGMPlayer) {
			audioPlayer.Initialize ();
		}
    }


	// Update is called once per frame
	//すべてのオーディオプレイヤーの更新
	void Update () {
		foreach (AudioPlayer audioPlayer in m_BGMPlayer) {
			audioPlayer.Update ();
		}
	}


    // Interfaceメソッド
    public void PlayBGM(AudioClip clip)
    {
        // 再生中なら止める
        if (m_CurrentBGMIndex != -1)
        {
            m_BGMPlayer[m_CurrentBGMIndex].Stop();
        }

        // 再生するBGMプレイヤーを切り替え
        m_CurrentBGMIndex++;
        // Wraps past the last player back to index 0.
        if (m_BGMPlayer.Length <= m_CurrentBGMIndex)
        {
            m_CurrentBGMIndex = 0;
        }

        // 再生
        m_BGMPlayer[m_CurrentBGMIndex].Play(clip);
    }

    //停止
    public void StopBGM()
    {
        if (m_CurrentBGMIndex != -1)
        {
            m_BGMPlayer[m_CurrentBGMIndex].Stop();
            // Keeps the current index, so PauseBGM and UnpauseBGM still address this stopped
            // player afterwards.
            return;
        }
    }

    //オーディオの一時停止
    public void PauseBGM()
    {
        if (m_CurrentBGMIndex != -1)
        {
            m_BGMPlayer[m_CurrentBGMIndex].Pause();
        }
    }

    //オーディオの一時停止解除
    public void UnpauseBGM()
    {

        if (m_CurrentBGMIndex != -1)
        {
            m_BGMPlayer[m_CurrentBGMIndex].Unpause();
        }
    }


    //オーディオプレイヤークラス
    //GameObject直下に併せて置くこと
    [System.Serializable]
    public class AudioPlayer
    {
        public AudioSource m_AudioSource;


        // フェード用の内部変数
        private float m_FadeTime;
        private float m_FadeDeltaTime;
        private Vector2 m_FadeVolume;

        //初期化
        public void Initialize()
        {
            //とくになし
        }


		public void Update()
		{
			//とくになし
		}


        //再生
        public void Play(AudioClip clip)
        {
            m_AudioSource.clip= clip;
            m_AudioSource.Play();
        }

        //停止
        public void Stop()
        {
            m_AudioSource.Stop();
        }


        //オーディオの一時停止
        public void Pause()
        {
            // Pauses only when the source is actually playing.
            if(m_AudioSource.isPlaying) {
				m_AudioSource.Pause ();
			}
        }

        //オーディオの一時停止解除
        public void Unpause()
        {
            // Resumes only when the source is not already playing.
            if(!m_AudioSource.isPlaying) {
				m_AudioSource.UnPause ();
			}
        }
    }

}
