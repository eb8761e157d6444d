/// <summary>
/// Value struct holding a user's id, avatar URL and nickname as strings.
/// </summary>
public struct IWFacebookUserEntity
{
	public string id;
	public string avatarURL;
	public string nickName;
};
