/// <summary>
/// Int-backed processing stages; NONE is zero and the others count up from one.
/// </summary>
public enum EState : int
{
	NONE,

	SETUP,
	INITIALIZING,

	WORK,
	LOADING_OBJECTS
}
