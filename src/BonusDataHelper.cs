/*
 * A lazily created shared helper for bonus lookups. It searches a list of available bonuses by
 * system name. It reads per-bonus popup info from the BonusPopups dictionary of the SessionData
 * captured when the helper is built.
 */
using System.Collections.Generic;
using Core.Server;
using Core.Server.Entity;
using Core.Server.Response.User;

public class BonusDataHelper
{
	private SessionData session;

	private List<Bonus> availableBonusList;

	private static BonusDataHelper _instance;

	public static BonusDataHelper Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BonusDataHelper();
			}
			return _instance;
		}
	}

	public BonusDataHelper()
	{
		session = SessionData.Instance;
		availableBonusList = new List<Bonus>();
	}

	public Bonus FindBySysName(string name)
	{
		Bonus result = null;
		if (availableBonusList != null)
		{
			// Returns the first bonus whose SysName equals name exactly (case-sensitive), or null
			// when none matches.
			result = availableBonusList.Find((Bonus x) => x.SysName.Equals(name));
		}
		return result;
	}

	public bool IsUserHasBonus(string name)
	{
		return FindBySysName(name) != null;
	}

	public List<Bonus> GetAvailableBonuses()
	{
		// Returns the live list, so a caller's changes show up in later lookups.
		return availableBonusList;
	}

	public void ClearAvailableBonuses()
	{
		availableBonusList.Clear();
	}

	public BonusInfo GetBonusInfo(string sysName)
	{
		// A missing key or an absent dictionary yields a fresh empty BonusInfo, which is not
		// stored in the session.
		return (session.BonusPopups == null || !session.BonusPopups.ContainsKey(sysName)) ? new BonusInfo() : session.BonusPopups[sysName];
	}

	public bool IsBonusNameExist(string sysName)
	{
		return session.BonusPopups != null && session.BonusPopups.ContainsKey(sysName);
	}

	public void ClearBonusInfoDict()
	{
		session.BonusPopups.Clear();
	}
}
