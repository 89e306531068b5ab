// Stand-in for the native YES/NO dialog plug-in: prints the dialog; the user's `answer` completes it.
using System;
using UnityEngine;

public enum MNDialogResult { YES, NO }

public class MobileNativeDialog
{
    private static MobileNativeDialog open;

    public event Action<MNDialogResult> OnComplete;

    public MobileNativeDialog(string title, string message)
    {
        open = this;
        Debug.Log("Dialog: " + title + ": " + message + " [YES] [NO]");
    }

    /// <summary>Answers the open dialog; false when none is open.</summary>
    public static bool Answer(bool yes)
    {
        MobileNativeDialog dialog = open;
        open = null;
        if (dialog == null)
            return false;
        if (dialog.OnComplete != null)
            dialog.OnComplete(yes ? MNDialogResult.YES : MNDialogResult.NO);
        return true;
    }
}
