/*
 * Sets the UILabel on this object to the localized text for its key, once, at Awake.
 */
using UnityEngine;
using Locale;

public class LocalizeText : MonoBehaviour
{

    public string key;

    void Awake()
    {

        UILabel label = GetComponent<UILabel>();

        if (label != null)
        {
            if (LocalizationDB.Instance != null)
                label.text = LocalizationDB.Instance.GetStringByKey(key);
        }

    }
}
