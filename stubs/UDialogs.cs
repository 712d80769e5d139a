// Stand-in for uDialog, the dialog library (UI.Dialogs): a dialog is listed as open from NewDialog
// until Close; the setters of its look change nothing, as nothing is drawn, and the host presses a
// button by its text.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI.Dialogs
{
    public enum eThemeImageSet { RoundedEdges }

    public class uDialog
    {
        /// <summary>The dialogs open now, the newest last.</summary>
        public static readonly List<uDialog> openDialogs = new List<uDialog>();
        public readonly List<KeyValuePair<string, Action<uDialog>>> buttons = new List<KeyValuePair<string, Action<uDialog>>>();
        public string contentText = "";

        public static uDialog NewDialog(string prefabName)
        {
            var dialog = new uDialog();
            openDialogs.Add(dialog);
            return dialog;
        }

        public uDialog AddButton(string text, Action<uDialog> onClick)
        {
            buttons.Add(new KeyValuePair<string, Action<uDialog>>(text, onClick));
            return this;
        }

        public uDialog Show(bool show)
        {
            return this;
        }

        public void Close()
        {
            Debug.Log("Dialog closed: " + contentText);
            openDialogs.Remove(this);
        }
    }
}

/// <summary>The library's setters, as static and extension methods.</summary>
public static class uDialog_Fluent
{
    public static UI.Dialogs.uDialog SetContentText(this UI.Dialogs.uDialog dialog, string text)
    {
        Debug.Log("Dialog: " + text);
        dialog.contentText = text;
        return dialog;
    }

    public static UI.Dialogs.uDialog SetThemeImageSet(this UI.Dialogs.uDialog dialog, UI.Dialogs.eThemeImageSet set) => dialog;
    public static UI.Dialogs.uDialog SetShowTitle(this UI.Dialogs.uDialog dialog, bool show) => dialog;
    public static UI.Dialogs.uDialog SetDimensions(this UI.Dialogs.uDialog dialog, float width, float height) => dialog;
    public static UI.Dialogs.uDialog SetColorScheme(this UI.Dialogs.uDialog dialog, string scheme) => dialog;
    public static UI.Dialogs.uDialog SetContentFontSize(this UI.Dialogs.uDialog dialog, int size) => dialog;
    public static UI.Dialogs.uDialog SetButtonSize(this UI.Dialogs.uDialog dialog, float width, float height) => dialog;
    public static UI.Dialogs.uDialog SetButtonFontSize(this UI.Dialogs.uDialog dialog, int size) => dialog;
}
