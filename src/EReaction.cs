/// <summary>
/// Names of reaction events and reaction kinds, each starting from a zero NONE default.
/// </summary>
public enum EReactionName
{
	ERN_NONE = 0,
	ERN_INIT,
	ERN_STOP,
	ERN_START,
	ERN_END,

}
public enum EReactionType
{
	ERT_NONE = 0,
	ERT_DESTROY,
	ERT_HIDE,
	ERT_SHOW,
}
