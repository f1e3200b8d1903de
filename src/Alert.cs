using System;
using UnityEngine.UI;

/// <summary>
/// Message popup with one or two lines of text. The onClose given with the message runs once,
/// when the popup is closed.
/// </summary>
public class Alert : Dialog
{
    private static Alert _instance;

    public Text tf_text;
    public Text tf_text2;

    private Action onClose;

    public static Alert Instance
    {
        get
        {
            if (_instance == null)
            {
                SetInstance(out _instance);
            }

            return _instance;
        }
    }

    public override void Awake()
    {
        _instance = this;

        buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();
        base.Awake();
    }

    public void ShowMessage(string text, string text2 = "", Action onClose = null)
    {
        tf_text.text = text;
        tf_text2.text = text2;
        this.onClose = onClose;
        DialogManager.ShowDialog(this);
    }

    public override void OnHide()
    {
        base.OnHide();

        Action closed = onClose;
        onClose = null;
        if (closed != null)
        {
            closed();
        }
    }
}
