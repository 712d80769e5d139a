// Stand-in for uDialog, the dialog library (UI.Dialogs): a dialog is listed as open from NewDialog
// until Close; its setters keep their values, and the host presses a button by its text.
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
        public bool showTitle = true;
        public bool shown;
        public eThemeImageSet themeImageSet;
        public string colorScheme;
        public float width, height, buttonWidth, buttonHeight;
        public int contentFontSize, buttonFontSize;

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
            shown = show;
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

    public static UI.Dialogs.uDialog SetThemeImageSet(this UI.Dialogs.uDialog dialog, UI.Dialogs.eThemeImageSet set)
    {
        dialog.themeImageSet = set;
        return dialog;
    }

    public static UI.Dialogs.uDialog SetShowTitle(this UI.Dialogs.uDialog dialog, bool show)
    {
        dialog.showTitle = show;
        return dialog;
    }

    public static UI.Dialogs.uDialog SetDimensions(this UI.Dialogs.uDialog dialog, float width, float height)
    {
        dialog.width = width;
        dialog.height = height;
        return dialog;
    }

    public static UI.Dialogs.uDialog SetColorScheme(this UI.Dialogs.uDialog dialog, string scheme)
    {
        dialog.colorScheme = scheme;
        return dialog;
    }

    public static UI.Dialogs.uDialog SetContentFontSize(this UI.Dialogs.uDialog dialog, int size)
    {
        dialog.contentFontSize = size;
        return dialog;
    }

    public static UI.Dialogs.uDialog SetButtonSize(this UI.Dialogs.uDialog dialog, float width, float height)
    {
        dialog.buttonWidth = width;
        dialog.buttonHeight = height;
        return dialog;
    }

    public static UI.Dialogs.uDialog SetButtonFontSize(this UI.Dialogs.uDialog dialog, int size)
    {
        dialog.buttonFontSize = size;
        return dialog;
    }
}
