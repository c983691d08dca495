/*
 * Holds a versioned product bundle: a Version number and a list of BundleItem entries. Each item
 * carries a product id, price, points, bonus, status points and three offer flags. ToString prints
 * the whole tree and hands the list to StringUtil.List2Str.
 */
using System.Collections.Generic;


namespace Assets.Slots.Fun.Scripts.Core.Server.Response
{
using System;


internal class FunBonusProductsBundleResponse
{
	public FunBonusProductsBundleResponse()
	{
		;
	}


	public int Version	{ get; set; }
	public IList<BundleItem> Items	{ get; set; }


	public class BundleItem
	{
		public BundleItem()
		{
			;
		}


		public string ProductId	{ get; set; }
		public float Price		{ get; set; }
		public long Points    	{ get; set; }
		public int Bonus       	{ get; set; }


		public float StatusPoints
		{ get; set; }
		
		/// <summary>
		/// BestOffer, PopularOffer and DefaultOffer are separate booleans. Nothing here stops more
		/// than one of them being true on the same item.
		/// </summary>
		public bool BestOffer
		{ get; set; }
		
		public bool PopularOffer
		{ get; set; }
		
		public bool DefaultOffer
		{ get; set; }


		public override string ToString()
		{
			return string.Format("DefaultOffer: {0}, PopularOffer: {1}, BestOffer: {2}, StatusPoints: {3}, Bonus: {4}, Price: {5}, Points: {6}, ProductId: {7}", DefaultOffer, PopularOffer, BestOffer, StatusPoints, Bonus, Price, Points, ProductId);
		}
	}


	public override string ToString()
	{
		return string.Format("Version: {0}, Items: {1}", Version, StringUtil.List2Str(Items));
	}
}
}
