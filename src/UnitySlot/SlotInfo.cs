/*
 * Describes one slot game entry. It can be filled through its property setters or from a JSON
 * object, with each value looked up by its exact property name. It builds the bundle download URI
 * from the download version, the session platform and the id.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Core.Server;

namespace UnitySlot
{
	[Serializable]
	public class SlotInfo
	{
		public SlotInfo ()
		{
		}

		public SlotInfo (JObject o)
		{
			NewSlot = JsonUtil.GetBool (o, "NewSlot");
			UpdateSlot = JsonUtil.GetBool (o, "UpdateSlot");
			ComingSoon = JsonUtil.GetBool (o, "ComingSoon");
			IsEnabled = JsonUtil.GetBool (o, "IsEnabled");
			SlotSize = (int)JsonUtil.GetInt (o, "SlotSize");
			NeedSize = (int)JsonUtil.GetInt (o, "NeedSize");
			Id = JsonUtil.GetString (o, "Id");
			MinLevel = (int)JsonUtil.GetInt (o, "MinLevel");
			Name = JsonUtil.GetString (o, "Name");
			Title = JsonUtil.GetString (o, "Title");
			// Version is read as a long and then cast to int, unlike the other integer fields.
			Version = (int)JsonUtil.GetLong (o, "Version");
			NewVersion = (int)JsonUtil.GetInt (o, "NewVersion");
			DownloadUrl = JsonUtil.GetString (o, "DownloadUrl");
			DownloadVersion = JsonUtil.GetString (o, "DownloadVersion");
			IsStartDownload = JsonUtil.GetBool (o, "IsStartDownload");
			IsFinishDownload = JsonUtil.GetBool (o, "IsFinishDownload");
		}

		public bool NewSlot{ get; set; }

		public bool UpdateSlot{ get; set; }

		public bool ComingSoon{ get; set; }

		public bool IsEnabled{ get; set; }

		public int SlotSize{ get; set; }

		public int NeedSize{ get; set; }

		public string Id{ get; set; }

		public int MinLevel{ get; set; }

		public string Name{ get; set; }

		public string Title{ get; set; }

		public int Version{ get; set; }

		public int NewVersion{ get; set; }

		public string DownloadUrl{ get; set; }

		public string DownloadVersion{ get; set; }

		public bool IsStartDownload{ get; set; }

		public bool IsFinishDownload{ get; set; }

		/// <summary>
		/// A new Uri is built on every read. For example, DownloadVersion "3", platform "android"
		/// and Id "slot1" give a path ending "/prod/3/android/slot1.bundle", and a null value
		/// leaves its path segment empty.
		/// </summary>
		public Uri URL {
			get {
				string platform = SessionData.Instance.Platform;
			
				Uri uri = new Uri (
					string.Format ("{0}/mobile/unity/prod/{1}/{2}/{3}.bundle",
						"http://static.slotgames.example", DownloadVersion, platform, Id));
			
				return uri;
			}
		}

		/// <summary>
		/// The JSON constructor does not set Order, so it stays 0 unless assigned.
		/// </summary>
		public int Order{ get; set; }


	}
}
