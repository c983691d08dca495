/*
 * Holds a versioned product catalogue: a Version number and a list of BundleItem entries. Each
 * item has price, points, bonus, status points and offer flags, plus Status, Active and an
 * optional Hash. ToString prints every field in the order it is declared.
 */
using System.Collections.Generic;


namespace Core.Server.Response
{
public class FunProductsBundleResponse
{
	public FunProductsBundleResponse()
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


		public string Status     { get; set; }
		public string ProductId { get; set; }
		public bool Active       { get; set; }
		public float Price       { get; set; }
		public long Points       { get; set; }
		public int Bonus         { get; set; }
			
		public float StatusPoints
		{
			get; set;
		}
			
		/// <summary>
		/// The offer flags are separate booleans, and nothing here limits how many of them can be
		/// true on the same item.
		/// </summary>
		public bool BestOffer
		{
			get; set;
		}
			
		public bool PopularOffer
		{
			get; set;
		}
			
		public bool DefaultOffer
		{
			get; set;
		}
			
		/// <summary>
		/// Hash is nullable, so an item without one keeps null rather than 0.
		/// </summary>
		public int? Hash
		{
			get; set;
		}
		
		
		public override string ToString()
		{
			return string.Format("Status: {0}, ProductId: {1}, Active: {2}, Price: {3}, Points: {4}, Bonus: {5}, StatusPoints: {6}, BestOffer: {7}, PopularOffer: {8}, DefaultOffer: {9}, Hash: {10}", Status, ProductId, Active, Price, Points, Bonus, StatusPoints, BestOffer, PopularOffer, DefaultOffer, Hash);
		}
	}


	public override string ToString()
	{
		return string.Format("Version: {0}, Items: {1}", Version, StringUtil.List2Str(Items));
	}
}
}
