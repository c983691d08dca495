/*
 * Models a slots list read from JSON: an "items" array of SlotItem entries, each with title, name,
 * level, state and version. Every field is mapped by an explicit key name.
 */
using Newtonsoft.Json;


namespace Core.Server.Response
{
using System;
using System.Collections.Generic;


public class FunSlotsListData
{
	/// <summary>
	/// Because each key is given through JsonProperty, renaming a property does not change which
	/// JSON key it reads.
	/// </summary>
	public sealed class SlotItem
	{
		public SlotItem()
		{
			;
		}
		
		
		[JsonProperty(PropertyName = "title")]
		public string Title
		{ get; set; }


		[JsonProperty(PropertyName = "name")]
		public string Name
		{ get; set; }


		[JsonProperty(PropertyName = "level")]
		public int Level
		{ get; set; }


		[JsonProperty(PropertyName = "state")]
		public int State
		{ get; set; }


		[JsonProperty(PropertyName = "version")]
		public int Version
		{ get; set; }

		
		public override string ToString()
		{
			return string.Format("Title: {0}, Name: {1}, Level: {2}, State: {3}, Version: {4}", Title, Name, Level, State, Version);
		}
	}
	
	
	public FunSlotsListData()
	{
		;
	}


	// ------------------------------ getters ------------------------------
	
	[JsonProperty(PropertyName = "items")]
	public List<SlotItem> SlotItems
	{ get; set; }


	// ---------------------------------------------------------------------


	public override string ToString()
	{
		// If the "items" key is missing, SlotItems stays null and is passed to List2Str as null.
		return string.Format("SlotItems: {0}", StringUtil.List2Str(SlotItems));
	}
}
}
