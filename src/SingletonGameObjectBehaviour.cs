/*
 * Provides a single lazily found instance of T that persists across scenes: Instance returns the
 * cached value, otherwise it looks for an existing T in the scene, and otherwise it creates a new
 * GameObject named after the type and adds T to it. In Awake, the first instance registers itself.
 * A later duplicate destroys only its own component, and CheckInstance returns false so that
 * subclasses stop their setup.
 */
using UnityEngine;

/// <summary>
/// シングルトンクラス
/// 
/// シーンを跨いで常に存在するゲームオブジェクトのクラス
/// 
/// 見つからない場合は新しいゲームオブジェクトを生成する
/// </summary>
public class SingletonGameObjectBehaviour<T> : MonoBehaviour where T : SingletonGameObjectBehaviour<T>
{
    //インスタンス
	protected static T instance;

    //アクセサ
    public static T Instance
    {
		get{
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
				if (instance == null) {
					GameObject go = new GameObject ("" + typeof(T).Name);
					instance = go.AddComponent<T>();
				}				
			}

			return instance;
		}
    }


    // シングルトンパターン
    protected void Awake()
    {
        CheckInstance();
    }

	// インスタンスがなければ自らを確保
	// すでに存在していたら自身を破棄(Destroy)する.
	// 破棄対象の場合はfalseを返すので、
	// 処理を下位層で実装している場合は、即座に処理を終了すること。
	protected bool CheckInstance ()
	{
		if (instance == null) {
			instance = (T)(object)this;
			return true;
		} else if (Instance == this) {
			return true;
		}
		Destroy (this);
		return false;
	}



}
