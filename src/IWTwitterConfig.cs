/// <summary>
/// Holds the Twitter consumer key and secret as string constants.
/// </summary>
public class IWTwitterConfig
{

	public const string CONSUMERKEY = "YOUR_TWITTER_CONSUMER_KEY";
	public const string CONSUMERSECRET = "YOUR_TWITTER_CONSUMER_SECRET";
	
}
