/*
 * A yes/no dialog. CreateInstance loads the prefab from Resources, the caller sets the message and
 * subscribes YesEvent or NoEvent, and either answer runs its handler, if any, and then destroys
 * the dialog.
 */
using UnityEngine;

public class ConfirmWindow 
    : MonoBehaviour
{
    #region Events

    public delegate void YesEventDelegate();

    public YesEventDelegate YesEvent;

    public delegate void NoEventDelegate();

    public NoEventDelegate NoEvent;

    #endregion
    
    public UILabel messageLabel;

    private void Start()
    {
        // Reparenting happens in Start, so the dialog sits under the UI anchor with unit scale and
        // a local z of -500.
        transform.parent = WindowsController.Instance.UIAnchor.transform;
        transform.localPosition = new Vector3(0f, 0f, -500f);
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Each read instantiates a new dialog, so read it once and keep the reference.
    /// </summary>
    public static ConfirmWindow CreateInstance
    {
        get
        {
            ConfirmWindow confW 
                = ((GameObject)Instantiate( (GameObject)Resources.Load("Windows/ConfirmWindow", typeof(GameObject)) )).GetComponent<ConfirmWindow>();
            confW.transform.localPosition = new Vector3(confW.transform.localPosition.x,
                                                        confW.transform.localPosition.y,
                                                        confW.transform.localPosition.z - 500f);
            return confW;
        }
    }

    public void InitConfirmWindow(string message)
    {
        messageLabel.text = message;
    }

    // -- YES -- YES -- YES -- YES -- YES -- YES -- YES -- YES -- YES --

    public void YesAction()
    {
        if (YesEvent != null)
        {
            // The handler runs before Destroy, so it can still use this dialog; with no subscriber
            // the dialog just closes.
            YesEvent();
        }

        Destroy(gameObject);
    }

    // -- NO -- NO -- NO -- NO -- NO -- NO -- NO -- NO -- NO -- NO -- NO

    public void NoAction()
    {
        if (NoEvent != null)
        {
            NoEvent();
        }

        Destroy(gameObject);
    }
}
