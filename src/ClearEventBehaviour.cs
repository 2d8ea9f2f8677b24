/*
 * Runs the stage-clear sequence. Start finds the stage-info object, shows its cleared dialog,
 * plays that dialog's clip as BGM and starts a fade-in. When the fade-in ends, its callback moves
 * the state to Wait, where Button1 or Button2 starts a fade-out. When the fade-out ends, its
 * callback stops the BGM and hands control back to the stage info through OnFinishClearEvent.
 */
using UnityEngine;

public class ClearEventBehaviour : MonoBehaviour
{
	private IModeInfo stageInfo;
	private VirtualInputDevice m_InputDevice = new VirtualInputDevice();
	public GameObject FadeInCanvasPrefab;
	public GameObject FadeOutCanvasPrefab;

	enum State
	{
		FadeIn,
		Wait,
		FadeOut
	};
	private State m_State;

	void Start()
	{
		GameObject obj = GameObject.Find("StageInfo");
		if(obj == null)
		{
			Debug.Log("not found StageInfo");

			//サンプルステージのオブジェクト名で探してみる。
			obj = GameObject.Find("SampleStageInfo");
			if(obj == null)
			{
				Debug.Log("not found SampleStageInfo");
			}
		}

		// The dialog prefab comes from the stage info, so each stage supplies its own clear screen
		// and, through AudioClipHolder, its own music. With no holder or no clip, the current BGM
		// is left as it is.
		stageInfo = obj.GetComponent<IModeInfo>();
		GameObject dialog = (GameObject)Instantiate(stageInfo.GetClearedDialog(), Vector3.zero, Quaternion.identity);
		AudioClipHolder holder = dialog.GetComponent<AudioClipHolder>();
		if(holder)
		{
			AudioClip audioClip = holder.audioClip;
			if(audioClip)
			{
				SoundManagerBehaviour.Instance.PlayBGM(audioClip);
			}
		}

		GameObject FadeInCanvasObj = (GameObject)Instantiate(FadeInCanvasPrefab, new Vector3(0,0,0), Quaternion.identity);
		FadeInCanvasBehaviourScript script = FadeInCanvasObj.GetComponent<FadeInCanvasBehaviourScript>();
		// 0.5 seconds gives the fade animator a speed of 1 / 0.5 = 2. The canvas reads this value
		// in its own Start, which runs after this assignment.
		script.fadeSecond = 0.5f;
		script.SetEventFinishFade(OnFinishFadeIn);
		m_State = State.FadeIn;
	}
	
	void Update ()
	{
		// The device is updated every frame in every state, so its bits are current when StateWait
		// reads them.
		m_InputDevice.Update();

		switch(m_State)
		{
			case State.FadeIn:
				break;
			
			case State.Wait:
				StateWait();
				break;

			case State.FadeOut:
				break;
		}

	}

	void OnFinishFadeIn()
	{
		m_State = State.Wait;
	}

	void OnFinishFadeOut()
	{
		SoundManagerBehaviour.Instance.StopBGM();
		stageInfo.OnFinishClearEvent();
	}

	void StateWait()
	{
		uint triggeredBits = m_InputDevice.GetTriggeredBits();
		if( ((triggeredBits & VirtualKeyCode.bit_DigRight)!=0) ||
			((triggeredBits & VirtualKeyCode.bit_DigLeft)!=0) )
		{
			// The state leaves Wait before the fade-out canvas is made, so later presses no longer
			// reach StateWait and only one fade-out is ever created.
			m_State = State.FadeOut;
			GameObject FadeCanvasObj = (GameObject)Instantiate(FadeOutCanvasPrefab, new Vector3(0,0,0), Quaternion.identity);
			FadeOutCanvasBehaviourScript script = FadeCanvasObj.GetComponent<FadeOutCanvasBehaviourScript>();
			script.SetEventFinishFade(OnFinishFadeOut);
			script.fadeSecond = 0.5f;
		}
	}
}
