/*
 * Keeps small app values in a private shared-preferences file named "Variables" and a text file in
 * the documents folder. It also exposes the app's version name and the current UK local time. The
 * preference getters read by key and either return the raw string or deserialize stored JSON into
 * ModelHelper types. The JSON getters expect their key to have been written first, for example
 * through AddData.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Java.Lang;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;

namespace SolmeMex.Droid.Helpers
{
    public class LocalData
    {
        public static bool AddData(string name, string value)
        {
            var sharedPref = Application.Context.GetSharedPreferences("Variables", FileCreationMode.Private);
            var prefEditor = sharedPref.Edit();
            prefEditor.PutString(name, value);
            // Commit writes synchronously; the method returns true whatever Commit reports.
            prefEditor.Commit();
            return true;
        }

        public static string GetData(string name)
        {
            var sharedPref = Application.Context.GetSharedPreferences("Variables", FileCreationMode.Private);
            // Returns null when the key has never been stored.
            var data = sharedPref.GetString(name, null);
            return data;
        }

        public static string GetToken()
        {
            var sharedPref = Application.Context.GetSharedPreferences("Variables", FileCreationMode.Private);
            var data = sharedPref.GetString("token", null);
            return data;
        }

        public static ModelHelper.UserDataResponse GetUserData()
        {
            var sharedPref = Application.Context.GetSharedPreferences("Variables", FileCreationMode.Private);
            var data = sharedPref.GetString("UserData", null);
            // A missing "UserData" key hands null to JsonConvert, so a value must be saved before
            // this is called.
            var value = JsonConvert.DeserializeObject<ModelHelper.UserDataResponse>(data);
                return value;
        }

        public static DateTime GetGMTDateTime()
        {
            // Europe/London follows UK daylight saving, so during British Summer Time the result
            // is one hour ahead of UTC rather than GMT.
            TimeZoneInfo tzi = TimeZoneInfo.FindSystemTimeZoneById("Europe/London"); //Set TZ
            DateTime gmt_date_time = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, tzi);// And Convert

            return gmt_date_time;

        }

        public static void SaveHandoverList(string data)
        {
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string filepath = System.IO.Path.Combine(path, "clodsnkdata.txt");

            // Passing false overwrites any earlier list. WriteLine adds a line terminator, so
            // GetHandoverList returns the data followed by a newline.
            using (StreamWriter sw = new StreamWriter(filepath, false))
            {
                sw.WriteLine(data);
            }

        }

        public static string GetHandoverList()
        {
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string filepath = System.IO.Path.Combine(path, "clodsnkdata.txt");
            if (System.IO.File.Exists(filepath))
            {
                using (StreamReader sr = new StreamReader(filepath))
                {
                    string contents = sr.ReadToEnd();
                    return contents;
                }

            }
            // Null means no list has been saved yet.
            return null;

        }

        public static ModelHelper.LoginData GetJtCachedData()
        {
            var sharedPref = Application.Context.GetSharedPreferences("Variables", FileCreationMode.Private);
            var data = sharedPref.GetString("JtCachedData", null);
            var value = JsonConvert.DeserializeObject<ModelHelper.LoginData>(data);
            return value;
        }

        /// <summary>
        /// Set when the class's static state is initialized, so the version name is read once and
        /// kept for the process.
        /// </summary>
        public static string APP_VERSION = Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0).VersionName.ToString();

    }
}
