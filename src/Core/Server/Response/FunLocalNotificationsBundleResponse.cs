/*
 * Holds a versioned list of local notification entries. Each BundleItem has a public Name and
 * private Interval, TimeFrom, TimeTo, Title and Message properties, and only the item's own
 * ToString reads the private ones.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Core.Server.Response
{
public class FunLocalNotificationsBundleResponse
{
	public FunLocalNotificationsBundleResponse()
	{
		;
	}


	public int Version
	{
		get; set;
	}


	public IList<BundleItem> Items
	{
		get;
		set;
	}


	public override string ToString()
	{
		return string.Format("Version: {0}, Items: {1}", Version, StringUtil.List2Str(Items));
	}


	public class BundleItem
	{
		public BundleItem()
		{
			;
		}


		/// <summary>
		/// Name has no JsonProperty attribute, so Newtonsoft matches it by its property name.
		/// </summary>
		public string Name
		{
			get;
			set;
		}
		
		
        /// <summary>
        /// Newtonsoft fills non-public members that carry JsonProperty. These keys are therefore
        /// loaded even though nothing outside the item can read them.
        /// </summary>
        [JsonProperty(PropertyName = "interval")]
		private long Interval
		{
			get;
			set;
		}
		
		
        [JsonProperty(PropertyName = "timeFrom")]
		private long TimeFrom
		{
			get;
			set;
		}
		
		
        [JsonProperty(PropertyName = "timeTo")]
		private long TimeTo
		{
			get;
			set;
		}
		
		
        [JsonProperty(PropertyName = "title")]
		private string Title
		{
			get;
			set;
		}
		
		
        [JsonProperty(PropertyName = "message")]
		private string Message
		{
			get;
			set;
		}


		public override string ToString()
		{
			return string.Format("Name: {0}, Interval: {1}, TimeFrom: {2}, TimeTo: {3}, Title: {4}, Message: {5}", Name, Interval, TimeFrom, TimeTo, Title, Message);
		}
	}
}
}
