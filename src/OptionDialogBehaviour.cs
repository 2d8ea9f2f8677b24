/*
 * Runs the options screen against ConfigManager's pending config buffer: the sliders edit the
 * buffer, OK applies and saves it, and Cancel leaves without applying. BeginConfigSetting comes
 * first in Start so the sliders show the buffer's values. The reset path reinitializes the live
 * config, calls BeginConfigSetting again, then refreshes the sliders.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class OptionDialogBehaviour : MonoBehaviour {
	public Slider BGMVolumeSlider;
	public Slider SEVolumeSlider;
	public Selectable InitializeButton;
	public GameObject YesNoDialogPrefab;

	// Use this for initialization
	void Start ()
	{
		ConfigManager.Instance.BeginConfigSetting ();
		BGMVolumeSlider.minValue = 0;
		BGMVolumeSlider.maxValue = SoundConfigInfo.MAX_VOLUME;
		SEVolumeSlider.minValue = 0;
		SEVolumeSlider.maxValue = SoundConfigInfo.MAX_VOLUME;
		SetVolumeSlider ();
	}

	void SetVolumeSlider(){
		BGMVolumeSlider.value = ConfigManager.Instance.configBuffer.soundConfigInfo.BGMVolume;
		SEVolumeSlider.value = ConfigManager.Instance.configBuffer.soundConfigInfo.SEVolume;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The buffer is applied before the save, and the screen then leaves through the same path as
	/// Cancel.
	/// </summary>
	public void OnOK(){
		ConfigManager.Instance.ApplyConfigBuffer ();
		ConfigManager.Instance.SaveConfig ();
		OnCancel ();
	}

	public void OnCancel(){
		Application.LoadLevel ("Title");
	}

	public void OnInitializedConfig(){
		GameObject obj = (GameObject)GameObject.Instantiate (YesNoDialogPrefab, Vector3.zero, Quaternion.identity );
		YesNoDialogBehaviour dialog = obj.GetComponent<YesNoDialogBehaviour> ();
		dialog.SetMessage (LanguageManager.Instance.GetMessage ("sOptionCheckInitializeConfig"));
		dialog.SetEvent (OnCloseInitConfigYesNoDialog);
	}

	public void OnChangeBGMVolume(){
		// Slider values are floats; the cast drops any fraction, so 7.9 stores 7.
		ConfigManager.Instance.configBuffer.soundConfigInfo.BGMVolume = (int)BGMVolumeSlider.value;
	}

	public void OnChangeSEVolume(){
		ConfigManager.Instance.configBuffer.soundConfigInfo.SEVolume = (int)SEVolumeSlider.value;
	}

	private void OnCloseInitConfigYesNoDialog(YesNoDialogBehaviour.Result result){
		if (result == YesNoDialogBehaviour.Result.Yes) {
			ConfigManager.Instance.config.Initialize ();
			ConfigManager.Instance.BeginConfigSetting ();
			SetVolumeSlider ();
		}
		InitializeButton.Select ();
	}
}
