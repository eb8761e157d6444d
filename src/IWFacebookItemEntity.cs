/// <summary>
/// Value struct holding three string identifiers for an item and its request.
/// </summary>
public struct IWFacebookItemEntity
{
	public string id;
	public string requestId;
	public string userId;
};
