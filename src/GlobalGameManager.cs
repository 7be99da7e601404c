/*
 * Holds game-wide choices, such as the current ship and the state to enter after the tutorial, in
 * one lazily created instance; the first read of Instance creates it and calls Construct.
 */
using System.Collections;

public partial class GlobalGameManager
{
    public ShipWheel.ShipEntry currentShip;
    public bool removeAd;
    public ArrayList statesAfterTutorial;
    public string internalStateAfterTutorial;
    private static GlobalGameManager _instance;

    public static GlobalGameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GlobalGameManager();
                _instance.Construct();
            }
            return _instance;
        }
    }

    private void Construct()
    {
    }
}
