/*
 * Serves strings from two sources. One is a table of "key := value" lines loaded from a Resources
 * text asset and looked up by key name plus the current locale. The other is the native
 * localization system, which is switched by index or short name and queried for properties.
 * initialize must run before getKeyString, and setLocale sets the suffix that getKeyString uses.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using TalriNix.SDK.Utils;

namespace TalriNix.SDK
{	
	// A class that represents localized strings
	
	public class Strings
	{
		public enum KeyString
		{
			GLOBAL_RECORDS_REQ,
			GLOBAL_RECORDS_TITLE,
			USER_RECORDS_TITLE,
			USER_RECORDS_WEEK,
			USER_RECORDS_MOUNTH,
			USER_RECORDS_TOTAL
		}
		
		private const string SDK_STRINGS_FILE_NAME = "sdk_strings";
		
		private static string cur_locale_ = null;
		
		/// <summary>
		/// Keys are the enum name, an underscore and the locale; USER_RECORDS_WEEK with locale "en"
		/// looks up "USER_RECORDS_WEEK_en".
		/// </summary>
		private static Dictionary<string, string> sdk_strings_ = new Dictionary<string, string>();
		
		
		public static void initialize()
		{
			// The asset must exist, because file.bytes is read outside the try.
			TextAsset file = Resources.Load("A2GUIResources/" + SDK_STRINGS_FILE_NAME) as TextAsset;
			TextReader text_reader = new StreamReader(new MemoryStream(file.bytes));
			try {
				// The loop ends when ReadLine returns null at end of file. A line without ":=",
				// or with an empty value, is skipped, and a repeated key keeps its last value.
				string line;
				while((line = text_reader.ReadLine()) != null) {
					// Only the first two parts count: "A := B := C" stores B under A.
					string[] def = line.Split(new string[] { ":=" }, StringSplitOptions.RemoveEmptyEntries);
					if(def.Length < 2) continue;
					sdk_strings_[def[0].Trim()] = def[1].Trim();
				}
			} catch(Exception) {
			}
			// A read error ends parsing silently, and the entries read so far are kept.
			text_reader.Close();
			text_reader.Dispose();
			text_reader = null;
		}
				
				
		public static void setLocale(string locale)
		{
			cur_locale_ = locale;
		}		
		
		public static string getKeyString(KeyString key)
		{
			// A missing key throws KeyNotFoundException; without a setLocale call the locale part
			// is empty, giving a key such as "GLOBAL_RECORDS_TITLE_".
			return sdk_strings_[key.ToString() + "_" + cur_locale_];
		}
		
		
		public static void activateLocalization(int index)
		{
			Natives.stringsActivateLocalizationIndex(index);
		}
		
		
		public static void activateLocalization(string short_lang)
		{
			IntPtrExW ptrexw = new IntPtrExW();
			ptrexw.allocateString(short_lang);
			Natives.stringsActivateLocalizationShortName(ptrexw.ptr());
			ptrexw.release();
		}
		
		
		public static int activateNextLocalization()
		{
			return Natives.stringsActivateNextLocalization();
		}
		
		
		public static int activatePrevLocalization()
		{
			return Natives.stringsActivatePrevLocalization();
		}
		
		
		public static int getActiveLocalizationIndex()
		{
			return Natives.stringsGetActiveLocalizationIndex();
		}
		
		
		public static string getActiveLocalizationShort()
		{
			return Natives.stringsGetActiveLocalizationShort();
		}
		
		
		public static string getProperty(string key)
		{
			IntPtrExW ptrexw = new IntPtrExW();
			ptrexw.allocateString(key);
			// The key copy is freed right after the call; the returned buffer is read as an int32
			// length followed by one int32 per char.
			IntPtr ptr = Natives.stringsGetPropertyStr(ptrexw.ptr());
			ptrexw.release();
			IntPtrExR ptrexr = new IntPtrExR(ptr);
			string str = ptrexr.readString();
			return str;
		}
	}
}
