/*
 * Holds left, center and right PackedSprite references and a private _init flag, with a LateUpdate
 * hook.
 */
using UnityEngine;

public class HudLines : MonoBehaviour
{
	public PackedSprite left;
	public PackedSprite center;
	public PackedSprite right;

	private bool _init;
	
	private void LateUpdate()
	{
	}
}
