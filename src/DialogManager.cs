/*
 * Keeps a name-keyed registry of dialogs and a stack (showList) whose last entry is the visible
 * one. Showing a non-tutorial dialog deactivates every stacked dialog and turns on the shared
 * shadow before pushing. Hiding removes an entry, then reactivates and re-shows the new top, and
 * hides the shadow once the stack is empty. Initialize must locate the shadow first, or all shadow
 * toggling is skipped.
 */
using UnityEngine;
using System.Collections.Generic;
public class DialogManager : MonoBehaviour {

    public Dialog[] list;
    public static Dictionary<string, Dialog> dialogs = new Dictionary<string, Dialog>();
    /// <summary>
    /// Display stack; the last element is the top, the one that is active and shown.
    /// </summary>
    public static List<Dialog> showList = new List<Dialog>();
    public static GameObject shad;
    public DialogManager Instance;
    public void Awake() {
        Instance = this;
    }


    public void Start() {
        for (int i = 0; i < list.Length; i++) {
            list[i].Awake();
        }

    }

    public static void Initialize() {
        shad = GameObject.Find("DialogShadow");
        if (shad != null) {
            // Centres the panel and sizes it to the full screen so it covers everything behind the
            // dialog.
            RectTransform rt = shad.transform.FindChild("Panel").GetComponent<RectTransform>();
            rt.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            shad.SetActive(false);
        }
    }
    public static void RegisterDialog(Dialog dialog) {
        if (dialogs == null) {
            dialogs = new Dictionary<string, Dialog>();
        }
        string dialogName = dialog.dialogName;
        // Duplicate names are ignored, so the first dialog registered under a name stays.
        if (dialogs.ContainsKey(dialogName)) {
        } else {
            dialogs.Add(dialogName, dialog);
        }
    }
    public static void UnloadDialog(Dialog dialog) {
        string dialogName = dialog.dialogName;
        if (dialogs.ContainsKey(dialogName)) {
            dialogs.Remove(dialogName);
        }
    }

    public static void ShowDialog(Dialog dialog) {
        bool isTutorial = (dialog is Tutorial);
        if (showList.Contains(dialog)) {
        } else {
            // Tutorials stack over the current dialog without hiding it or touching the shadow.
            if (!isTutorial) {
                foreach (Dialog item in showList) {
                    item.gameObject.SetActive(false);
                }
                if (shad != null && !shad.activeSelf) {
                    shad.SetActive(true);
                }
            }
            showList.Add(dialog);
        }
        // Whether the dialog was just pushed or already present, activation and Show apply to the
        // last entry.
        showList[showList.Count - 1].gameObject.SetActive(true);

        showList[showList.Count - 1].Show();
    }
    public static void ShowDialog(string dialogName) {
        if (dialogs.ContainsKey(dialogName)) {
            ShowDialog(dialogs[dialogName]);
        } else {
            Debug.LogError("Dialog " + dialogName + " non registered!");
        }
    }

    public static void HideDialog(Dialog dialog) {
        if (dialog == null) return;
        if (showList.Count <= 0) return;
        // Any stacked dialog can be removed, not just the top, and OnHide runs before it is
        // deactivated.
        if (showList.IndexOf(dialog) < 0) return;
        dialog.OnHide();
        dialog.gameObject.SetActive(false);
        showList.Remove(dialog);
        if (showList.Count > 0) {
            showList[showList.Count - 1].gameObject.SetActive(true);
            showList[showList.Count - 1].Show();
        } else {
            if (shad != null) shad.SetActive(false);
        }
    }

    public static void HideAll() {
        // Pops from the bottom, so each removal re-shows the remaining top until the stack
        // empties.
        while (showList.Count > 0) {
            showList[0].OnHide();
            showList[0].gameObject.SetActive(false);
            showList.Remove(showList[0]);
            if (showList.Count > 0) {
                showList[showList.Count - 1].gameObject.SetActive(true);
                showList[showList.Count - 1].Show();
            } else {
                if (shad != null) shad.SetActive(false);
            }
        }
    } 
    public static void HideDialog(string dialogName) {
        if (dialogs.ContainsKey(dialogName)) {
            HideDialog(dialogs[dialogName]);
        }
    }
    public static void ClickCloseDialog() {
        if (showList.Count <= 0) return;

        showList[showList.Count - 1].ClickClose();
    }
    /// <summary>
    /// Pops the top without calling OnHide and leaves the shadow state unchanged, even when the
    /// stack empties.
    /// </summary>
    public static void HideCurrentDialog() {
        if (showList.Count <= 0) return;
        showList[showList.Count - 1].gameObject.SetActive(false);
        showList.RemoveRange(showList.Count - 1, 1);
        if (showList.Count > 0) {
            showList[showList.Count - 1].gameObject.SetActive(true);
            showList[showList.Count - 1].Show();
        }
    }
}
