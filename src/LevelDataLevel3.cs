/*
 * A LevelData subclass that changes only the Build step.
 */
using UnityEngine;

public class LevelDataLevel3 : LevelData
{
	protected override void Build ()
	{
	}
}
