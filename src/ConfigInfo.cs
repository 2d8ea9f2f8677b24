/*
 * A serializable settings record holding the cleared stage, the language, the sound volumes and
 * one open flag for each InfoDialogIndex value. The constructor fills in defaults through
 * Initialize, Apply copies values in from another record, and ApplyCurrent pushes only the sound
 * settings to the mixer.
 */
using UnityEngine;

[System.Serializable]
public class ConfigInfo
{
    //-----------------------------------
	//シリアライズする変数等を以下に記述する
	//シリアライズ用の場なので、同一実行ファイル内でしか使わない変数は記述しない。
	//-----------------------------------
    public int clearedStage {get; set;}
    public int language {get; set;}                 //言語

	//フラグは書き込みが見づらくなるのでBitArrayでまとめる。
    public SerializableBitArray DialogOpenFlags = new SerializableBitArray(System.Enum.GetNames(typeof(InfoDialogIndex)).Length);

    
    //-----------------------------------
    public SoundConfigInfo soundConfigInfo {get; set;}

	//コンストラクタ(初期化漏れがあれがコンストラクタで初期化するかInitializeで初期化する)
    public ConfigInfo()
    {
        clearedStage = 0;
        soundConfigInfo = new SoundConfigInfo();

        Initialize();
    }

	//初期化(初期化漏れがあれがコンストラクタで初期化するかInitializeで初期化する)
    public void Initialize()
    {
        // Resets the volumes, the language and the dialog flags but leaves clearedStage as it is,
        // so stage progress survives a reset.
        soundConfigInfo.Initialize();
        language = 0;

        SetOpenAllDialog();
    }

    //外部からの適用
    public void Apply(ConfigInfo src)
    {
        // DialogOpenFlags are not copied here; only the stage, language and sound values come from
        // src.
        clearedStage = src.clearedStage;
        language = src.language;
        soundConfigInfo.Apply(src.soundConfigInfo);
    }

    //実動作に反映
    public void ApplyCurrent()
    {
        soundConfigInfo.ApplyCurrent();
    }


    // InfoDialogIndex以下の状況に合わせて変更する。
    public bool IsOpenDialog(InfoDialogIndex dialog)
    {
        return DialogOpenFlags[(int)dialog];
    }

    public void SetOpenDialogFlag(InfoDialogIndex dialog, bool bOpen)
    {
        DialogOpenFlags[(int)dialog] = bOpen;
    }

    public void SetOpenAllDialog()
    {
        DialogOpenFlags.SetAll(true);
    }
}
