/*
 * Marks a map object that corrects its world position on request, once it is placed on its grid
 * cell.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IMapObject : IEventSystemHandler
{
	void CorrectWorldPosition();
}
