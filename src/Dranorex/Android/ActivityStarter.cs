/*
 * Starts an Android activity by calling a static method on a Java class. StartActivity flattens
 * the intent flags into one comma-separated string and passes it, together with the activity name,
 * to the void call helper. Both helpers catch and log every exception instead of throwing, so a
 * failed launch is silent to the caller.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Dranorex.Android
{
    /// <summary>
    /// Allows for starting an Activity in bridge with the java plugin <ActivityStarterPlugin/>
    /// </summary>
    public class ActivityStarter
    {
        //The Java plugin class name is found here <ActivityStarterPlugin.java/>
        private const string JAVA_CLASS_NAME = "com.dranorexgames.javautil.ActivityStarter";

        #region TempListOfIntConverter
        private static Converter<int, string> intToStringConverter;
        #endregion

        /// <summary>
        /// Starts Activity <_activity/> using the intent flags <_flags/>
        /// </summary>
        /// <param name="_activity">Activity to be started. Has to be a fully qualified activity name e.g. <com.unity3d.player.UnityPlayerActivity/></param>
        /// <param name="_flags">Intent flags to use when starting the activity</param>
        public static void StartActivity(string _activity, IList<int> _flags)
        {
            // Flags [1, 2, 4] become "1,2,4", and an empty list becomes an empty string; a null
            // list throws here, before the helper's try block is entered.
            StaticCallInJava(JAVA_CLASS_NAME, "startActivity", new object[] { _activity, string.Join(",", _flags.ToList().ConvertAll<string>(delegate (int item) { return item.ToString(); }).ToArray<string>()) });
        }

        private static R StaticCallInJava<R>(string classname, string function, params object[] args)
        {
            R result;
            try
            {
                // A Java instance is built with no arguments before the static call, so the class
                // must allow that; the using block then releases the reference.
                using (AndroidJavaObject androidJavaObject = new AndroidJavaObject(classname, new object[0]))
                {
                    result = androidJavaObject.CallStatic<R>(function, args);
                }
            }

            catch (Exception exception)
            {
                Debug.Log(exception);
                // On any failure the caller gets default(R), such as null or 0, which looks the
                // same as a real result of that value.
                result = default(R);
            }
            return result;
        }

        private static void StaticCallInJava(string classname, string function, params object[] args)
        {
            try
            {
                using (AndroidJavaObject androidJavaObject = new AndroidJavaObject(classname, new object[0]))
                {
                    androidJavaObject.CallStatic(function, args);
                }
            }

            catch (Exception exception)
            {
                Debug.Log(exception);
            }
        }
    }
}
