// The ships the game knows, looked up by entry id (ShipWheel.ShipEntry.list, filled when the wheel inits).
public class ActiveShip
{
    public static readonly ActiveShip list = new ActiveShip();

    public ShipWheel.ShipEntry Find(string entryID)
    {
        return ShipWheel.ShipEntry.list.Find(ship => ship.entryID == entryID);
    }
}
