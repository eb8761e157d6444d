/*
 * Bridges the TwitterAndroid plugin calls: the component creates itself on first Instance read,
 * survives scene loads, listens to plugin login and request events while enabled, and relays login
 * results through LoginDelegateEvent. PostUpdate posts at once when logged in; otherwise it hooks
 * a one-shot login handler, opens the login dialog, and either retries the post after success or
 * reports false.
 */
using UnityEngine;


public class IWTwitterApiManager : MonoBehaviour
{

	private bool isLoggedIn;

	private static IWTwitterApiManager instance = null;
	public  static IWTwitterApiManager Instance
	{
		set
		{
			instance = value;
		}
		get
		{
			if(instance == null)
			{
				GameObject obj = new GameObject("IWTwitterApiManager");
				instance = obj.AddComponent<IWTwitterApiManager>();
			}
			return instance;
		}
	}

	public delegate void LoginDelegate(bool state);
		
	public event LoginDelegate LoginDelegateEvent;



	void Awake()
	{
		// Keeps the object across scene loads so the lazily created instance and its event hooks
		// persist.
		DontDestroyOnLoad( this );	
		gameObject.name ="IWTwitterApiManager";
	}
	
	void OnEnable()
	{
		// Listen to all impoortant events
		TwitterManager.loginSucceededEvent += loginDidSucceedEvent;
		TwitterManager.loginFailedEvent += loginDidFailEvent;
		TwitterManager.requestDidFinishEvent += requestSucceededEvent;
		TwitterManager.requestDidFailEvent += requestFailedEvent;
	}
	
	
	void OnDisable()
	{
		// Remove all delegate handles
		TwitterManager.loginSucceededEvent -= loginDidSucceedEvent;
		TwitterManager.loginFailedEvent -= loginDidFailEvent;
		TwitterManager.requestDidFinishEvent -= requestSucceededEvent;
		TwitterManager.requestDidFailEvent -= requestFailedEvent;
	}
	
	
	void loginDidSucceedEvent( string username )
	{
		Debug.Log( "loginDidSucceedEvent.  username: " + username );
		if(LoginDelegateEvent != null)
		{
			LoginDelegateEvent(true);	
		}
	}
	
	
	void loginDidFailEvent( string error )
	{
		Debug.Log( "loginDidFailEvent. error: " + error );
		if(LoginDelegateEvent != null)
		{
			LoginDelegateEvent(false);	
		}
	}
	
	
	void requestSucceededEvent( object response )
	{
		Debug.Log( "requestSucceededEvent" );
		Prime31.Utils.logObject( response );
	}
	
	
	void requestFailedEvent( string error )
	{
		Debug.Log( "requestFailedEvent. error: " + error );
	}
	
	
	void twitterInitializedEvent()
	{
		Debug.Log( "twitterInitializedEvent" );
	}

	
	public bool IsLoggedIn
	{
		get
		{
			return TwitterAndroid.isLoggedIn();
		}
		private set
		{

		}
	}
	
	public void Login()
	{
		TwitterAndroid.showLoginDialog();
	}
	
	
	public void Init()
	{
		TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
	}
	
	
	public void PostUpdate(string message, System.Action<bool> completionHandler)
	{
		if(!TwitterAndroid.isLoggedIn())
		{
			// Declared as null first so the anonymous method can refer to itself and unsubscribe
			// after one use.
			LoginDelegate loginDelegateHandler = null;	
			loginDelegateHandler = delegate(bool state)
			{
				if(state)
				{
					PostUpdate(message, completionHandler);;	
				}
				else
				{
					completionHandler(false);
				}
				// Unsubscribing inside the handler makes it react to the first login result only.
				LoginDelegateEvent -= loginDelegateHandler;
			};		
			LoginDelegateEvent += loginDelegateHandler;
			Login();
		}
		else
		{
			// The completion handler gets true as soon as the post is requested; request outcomes
			// only reach the log handlers above.
			TwitterAndroid.postStatusUpdate(message);	
			completionHandler(true);	
		}	
	}
		
}
