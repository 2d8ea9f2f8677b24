/*
 * シングルトンパターンスクリプト
 * 
 * 接尾辞「MonoBehaviour」があるクラスにつかう
 * 
 */

using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour
	where T : SingletonMonoBehaviour<T>
{
    // インスタンス
    protected static T instance;

    //アクセサ
	public static T Instance
	{
		get
		{
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
				if (instance == null) {
					// Unlike the game-object singleton, nothing is created here; Instance returns
					// null after the warning, so T must already be in the scene.
					Debug.LogWarning (typeof(T) + "is nothing");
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

    // T型のインスタンスがなければ自らを確保
    // すでに存在していたら自身を破棄(Destroy)する.
    protected bool CheckInstance()
    {
		if (instance == null) {
			instance = (T)(object)this;
			return true;
		} else if (Instance == this) {
			return true;
		}
		// Only this duplicate component is destroyed, not its GameObject; the false result tells
		// subclasses to stop their setup.
		Destroy(this);
		return false;
    }


}
