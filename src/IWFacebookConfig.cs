/// <summary>
/// Static Facebook settings: a read-permission list plus application id and secret constants.
/// </summary>
public class IWFacebookConfig
{
	public static string[] READPERMISSIONS = new string[]{"user_likes", "user_games_activity"};
	
	
	public const string APPLICATIONID = "YOUR_FACEBOOK_APP_ID";
	public const string APPLICATIONSECRET = "YOUR_FACEBOOK_APP_SECRET";

	
}
