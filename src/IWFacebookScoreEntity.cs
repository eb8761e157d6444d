/// <summary>
/// Value struct pairing a user entity with a rank position and a long score.
/// </summary>
public struct IWFacebookScoreEntity
{
	public IWFacebookUserEntity userEntity;
	public int position;
	public long scores;
};
