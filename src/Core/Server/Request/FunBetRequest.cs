using System.Collections.Generic;
using Core.Server.http;
using Scripts.Slots.Fun.Core.Server.http.impl;


namespace Core.Server.Request
{
/// <summary>
/// A bonus game step played with the slot's bet, posted with the lines and the bet per line.
/// Subclasses give the path; those that name a slot pass it to the constructor.
/// </summary>
public abstract class FunBetRequest : FunBaseRequest
{
	protected string _slotName;


	protected FunBetRequest()
	{
		;
	}


	protected FunBetRequest(string slotName)
	{
		_slotName = slotName;
	}


	public int LinesCount
	{
		get; set;
	}


	public int BetLine
	{
		get; set;
	}


	public override RequestMethod GetRequestMethod()
	{
		return RequestMethod.Post;
	}


	public override IList<HttpRequestParam> CreateRequestParams()
	{
		// A new list on each call, so subclasses may append to it.
		return new List<HttpRequestParam>
		{
			new HttpRequestParam("lines", LinesCount),
			new HttpRequestParam("betline", BetLine)
		};
	}


	public override string ToString()
	{
		return string.Format("Slot name: {0}, LinesCount: {1}, BetLine: {2}, ", _slotName, LinesCount, BetLine);
	}
}
}
