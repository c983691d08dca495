/*
 * Holds app-level configuration for the slot client as settable properties, plus two computed
 * properties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnitySlot
{
	public class SlotVariables
	{
		public SlotVariables ()
		{
		}

		public string CompanyName { get; set; }

		public string AppName { get; set; }

		public string BuildVersion { get; set; }

		public string ProductionSlotsUrl { get; set; }

		public string BundleVersionAndroid { get; set; }

		public string BundleVersionIOS { get; set; }

		/// <summary>
		/// Reads and writes BundleVersionAndroid on every platform. The "editor" value is
		/// overwritten before the return, so the getter yields null when BundleVersionAndroid is
		/// unset.
		/// </summary>
		public string BundleVersion {
			get {
				string version = "editor";
				version = BundleVersionAndroid;

				return version;
			}
			set {
				BundleVersionAndroid = value;
			}
		}

		/// <summary>
		/// Returns Unity's Application.identifier on every read, which is the application's bundle
		/// or package identifier.
		/// </summary>
		public string Package {
			get {
				string package = string.Empty;
				package = Application.identifier;
				return package;

			}
		}

		public string TestSlotsUrl { get; set; }

		public string Referral { get; set; }

		public List<SlotInfo> Slots { get; set; }

		public string OfflineSlotId { get; set; }

		public string iosAppID { get; set; }

		public string WPPackageName { get; set; }

		public string WPAppID { get; set; }

		public string SecurityKey { get; set; }
	}
}
