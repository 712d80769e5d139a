using System;
using UnityEngine;

namespace PaperPlaneTools {

	public class AlertAndroidOptions
	{
		public static bool DefaultCancelable = true;

		/// <summary>
		/// Copies DefaultCancelable now; changing it later affects only new instances.
		/// </summary>
		public AlertAndroidOptions()
		{
			this.Cancelable = AlertAndroidOptions.DefaultCancelable;
		}
	
		// Whether the Android alert popup is cancellable by pressing Back button
		public Boolean Cancelable { get; set; }
	}
}
