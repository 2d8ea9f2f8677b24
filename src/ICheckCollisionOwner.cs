using UnityEngine;
using UnityEngine.EventSystems;

//　接触判定チェッカーが持つインターフェース
public interface ICheckCollisionOwner : IEventSystemHandler
{
	// オブジェクトが触った
	void OnObject();
}
