/*
 * Carries a payment sum and phone number; ToString prints both.
 */
namespace UI.Cashbox
{
	public class PaymentDetails
	{
		public int Sum { get; set; }

		public string PhoneNumber { get; set; }

		public override string ToString()
		{
			return string.Format("Sum: {0}, PhoneNumber: {1}", Sum, PhoneNumber);
		}
	}
}
