// Stand-in for the app store's billing service: no money is taken here, so every purchase is answered unpaid.
using UnityEngine;

namespace SIS
{
	public static class Billing
	{
		// Only a test sets this, to have purchases answered paid.
		public static bool AnswersPaid;

		public static bool Purchase(string id)
		{
			Debug.Log("Billing: " + id + (AnswersPaid ? " paid" : " not paid"));
			return AnswersPaid;
		}
	}
}
