/*
 * Contract for objects created with a sprite manager and position, drawn, then removed.
 */
using UnityEngine;

internal interface IGameObject {
	void create(LinkedSpriteManager spriteManager, Vector3 position);
	void drawLayer();
	void remove();
}
