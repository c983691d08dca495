/*
 * Holds a page size of 7 and odd/even row sprites set in the inspector; Start does nothing.
 */
using Core.Server;
using Core.Server.Response.Cashier;
using Core.Server.Response.User;
using UnityEngine;

namespace UI.Cashbox
{
	public class OperationsHistoryController : MonoBehaviour
	{
		private const int PageSize = 7;

		public Sprite OddRowBackground;

		public Sprite EvenRowBackground;

		private void Start()
		{
		}
	}
}
