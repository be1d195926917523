using UnityEngine;
using System;
using Bellaria.AnalyticsSystem;
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace Bellaria.AnalyticsSystem
{
		public class CustomAnalyticEvents
		{
		public CustomAnalyticEvents ()
		{
		}

		/// <summary>
		/// Sends the custom data.
		/// </summary>
		/// <param name="customEventName">Custom event name.</param>
		/// <param name="eventData">Event data.</param>
		public static void SendCustomData (string customEventName, Dictionary<string,object> eventData)
		{
			if(Application.isMobilePlatform){
				Analytics.CustomEvent(customEventName, eventData);
			}				
		}

		/// <summary>
		/// Sends the custom data.
		/// </summary>
		/// <param name="customEventName">Custom event name.</param>
		/// <param name="param">Parameter name.</param>
		/// <param name="value">Parameter value.</param>
		public static void SendCustomData (string customEventName, string param, string value)
		{
			if(Application.isMobilePlatform){
				Analytics.CustomEvent(customEventName, new Dictionary<string,object> { { param, value } });
			}
		}






		/// <summary>
		/// Sends user atributes gender and age.
		/// </summary>
		/// <param name="gender">Gender.</param>
		/// <param name="date">Date.</param>
		public static void SendUserAtributes (string gender, string date)
        {
			if(Application.isMobilePlatform){
				if(gender != null){
					if (gender.Contains("emale")) {
						Analytics.SetUserGender(Gender.Female);
					}else if(gender.Contains("ale")) {
						Analytics.SetUserGender(Gender.Male);
					}else{
						Analytics.SetUserGender(Gender.Unknown);
					}
				}

				if(date != null){
					string[] allValues = date.Split ('/');
					if(allValues.Length > 2){
						if(allValues[2] != null){
							Analytics.SetUserBirthYear(int.Parse(allValues[2]));
						}
					}
				}
			}
		}

		/// <summary>
		/// Verifies the purchase.
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		/// <param name="amount">Amount.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="receiptPurchaseData">Receipt purchase data.</param>
		/// <param name="signature">Signature.</param>
		public static void VerifyPurchase(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{

		}
		
	}
}
