/*
 * A LevelData subclass that changes only the Build step.
 */
using UnityEngine;

public class LevelDataLevel2 : LevelData
{
	protected override void Build ()
	{
	}
}
