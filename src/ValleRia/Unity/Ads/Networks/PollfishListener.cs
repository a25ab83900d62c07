/*
 * Receives Pollfish survey notifications as methods on a Unity component and raises them again as
 * C# events for PollfishMgr. The received and completed notifications carry a string that
 * SurveyInfo parses into a playful flag and a price.
 */
using System;
using System.Globalization;
using UnityEngine;
using ValleRia.Core;

namespace ValleRia.Unity.Ads.Networks
{
    /// <summary>
    /// Used to listen for the Pollfish events.
    /// </summary>
	public class PollfishListener : MonoBehaviour
    {
        public event Action<SurveyInfo> OnSurveyReceived;
        public event Action OnSurveyNotAvailable;
        public event Action OnUserNotEligible;
        public event Action OnSurveyOpened;
        public event Action<SurveyInfo> OnSurveyCompleted;
        public event Action OnSurveyClosed;

		/// <summary>
		/// Each method invokes its event directly, so every event needs a subscriber before its
		/// notification arrives. PollfishMgr subscribes in its constructor.
		/// </summary>
		public void surveyNotAvailable()
		{
            OnSurveyNotAvailable();
		}

        public void userNotEligible()
        {
            OnUserNotEligible();
        }

        /// <summary>
        /// The raw string is parsed before the event is raised, so subscribers receive only the
        /// parsed SurveyInfo.
        /// </summary>
        public void surveyReceived(string _playfulSurveyAndSurveyPrice)
		{
            OnSurveyReceived(SurveyInfo.FromSerializedString(_playfulSurveyAndSurveyPrice));
		}

        public void surveyOpened()
        {
            OnSurveyOpened();
        }

        public void surveyCompleted(string _playfulSurveyAndSurveyPrice)
        {
            OnSurveyCompleted(SurveyInfo.FromSerializedString(_playfulSurveyAndSurveyPrice));
        }

        public void surveyClosed()
        {
            OnSurveyClosed();
        }
	}

    public struct SurveyInfo
    {
        public bool IsPlayfulSurvey;
        public decimal Price;

        public SurveyInfo(bool _isPlayfulSurvey, decimal _price)
        {
            this.IsPlayfulSurvey = _isPlayfulSurvey;
            this.Price = _price;
        }

        /// <summary>
        /// Splits the string on commas and uses the first two parts. For example, 1,0.75 gives
        /// playful and a price of 0.75. 0,2 gives not playful and a price of 2, and any first part
        /// other than 1 counts as not playful. Extra parts are ignored. A single part, or a price
        /// that cannot be converted such as 1,abc, gives the default of false and 0. The invariant
        /// culture means the price must use a dot as its decimal separator. A null string fails in
        /// Split, which is outside the try block.
        /// </summary>
        public static SurveyInfo FromSerializedString(string _playfulSurveyAndPrice)
		{
            //note this is sent using native code on both ios and android
            //a string is sent in the format: '1/0,x.x' (1 = playful survey, 0 = not, x.x = price)
            string[] values = _playfulSurveyAndPrice.Split(',');
            if (values.Length >= 2)
            {
                try
                {
                    bool _isPlayful = values[0] == "1";
                    decimal _price = Convert.ToDecimal(values[1], CultureInfo.InvariantCulture);

                    return new SurveyInfo(_isPlayful, _price);
                }
                catch(Exception)
                {
                    return new SurveyInfo(); //zero consts
                }
            }
            else
            {
                return new SurveyInfo(); //zero consts
            }
        }

        public override string ToString()
        {
            return string.Format("[Surveyinfo IsPlayful={0}, Price={1}]", IsPlayfulSurvey, Price);
        }
    }
}
