/*
 * Marks a map object that can gather its world positions on request.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IMapObject : IEventSystemHandler
{
	void CollectWorldPosition();
}
