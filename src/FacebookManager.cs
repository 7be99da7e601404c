/// <summary>
/// The signed-in Facebook user; nobody signs in here, so the id is the guest's.
/// </summary>
public class FacebookManager
{
    public string UserID = "guest";
}
