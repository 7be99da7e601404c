using System.Collections;

public partial class GlobalGameManager
{
    /// <summary>
    /// Ship selection and the state to enter after the tutorial.
    /// </summary>
    public ShipWheel.ShipEntry currentShip;
    public bool removeAd;
    public ArrayList statesAfterTutorial;
    public string internalStateAfterTutorial;
    private static GlobalGameManager _instance;

    private void Construct()
    {
    }
}
