/*
 * A component whose ShowShip takes one ShipWheel.ShipEntry.
 */
using UnityEngine;

public class ShipDescription : MonoBehaviour
{
	public void ShowShip(ShipWheel.ShipEntry ship)
	{
	}
}
