/*
 * Provides a lazily created, scene-persistent singleton that forwards interstitial, more-apps and
 * initialization calls to the Chartboost plugin, and does nothing on platforms other than Android
 * and iOS. Instance creates a named GameObject on first access, and Awake keeps it alive across
 * scene loads.
 */
using UnityEngine;

public class IWChartboostManager : MonoBehaviour {

    private static IWChartboostManager instance;
    private static AndroidJavaObject bridge;

    public static IWChartboostManager Instance
    {
        get
        {
        if (instance == null)
        {
            // Adding the component runs Awake, which marks the object DontDestroyOnLoad, so later
            // scenes keep reusing this one instance.
            GameObject gm = new GameObject("IWChartboostManager");
            instance = gm.AddComponent<IWChartboostManager>();
        }
            return instance;
        }
        private set
        {

        }
    }



    void Awake()
    {
        DontDestroyOnLoad(this);
        this.gameObject.name = "IWChartboostManager";
    }
    /// <summary>
    /// Shows chartboost interstitial.
    /// </summary>
    public void ShowInterstitial()
    {

        // In the Editor and on desktop builds the call is skipped, so nothing is shown.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
        Debug.Log("iw : try show");
        Chartboost.ShowInterstitial ();
        }
        
        
    }

    /// <summary>
    /// Shows chartboost moreapps page.
    /// </summary>
    public void ShowMoreApps()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
        Chartboost.ShowMoreApps();
        }
    }

    /// <summary>
    /// Inits chartboost.
    /// </summary>
    /// <param name="appId">App identifier.</param>
    /// <param name="appSignature">App signature.</param>
    public void Init(string appId, string appSignature)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
        Debug.Log("iw : try init");
        Chartboost.Init (appId,appSignature);
        }
    }
}
