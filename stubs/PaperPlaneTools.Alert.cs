// Stand-in for the phone's native alert (PaperPlaneTools.Alert): Show logs it and keeps it as the
// alert shown.
using System;
using UnityEngine;

namespace PaperPlaneTools
{
    public class Alert
    {
        /// <summary>The last alert shown.</summary>
        public static Alert shown;
        public readonly string title;
        public readonly string message;
        public string positiveButton;

        public Alert(string title, string message)
        {
            this.title = title;
            this.message = message;
        }

        public Alert SetPositiveButton(string label, Action action)
        {
            positiveButton = label;
            return this;
        }

        public Alert Show()
        {
            Debug.Log("Alert: " + title + ": " + message + " [" + positiveButton + "]");
            shown = this;
            return this;
        }
    }
}
