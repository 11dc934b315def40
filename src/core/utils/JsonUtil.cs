/*
 * Static helpers over LitJson's JsonMapper for turning objects into JSON text and back, and for
 * reading typed fields from a JsonData object. The typed getters catch every exception, so a
 * missing field, a wrong type or unparseable text all give the same fallback: 0, false or null.
 */
using core.utils;
using LitJson;
using System;

namespace core.utils
{
	public class JsonUtil
	{
		public JsonUtil ()
		{

		}

        public static string ToJson(object data)
        {
            return JsonMapper.ToJson(data);
        }

        public static JsonData ToObject(string data)
        {
            return JsonMapper.ToObject(data);
        }

        /// <summary>
        /// Unlike the getters below, this indexer call is not guarded, so any exception it raises
        /// reaches the caller.
        /// </summary>
        public static JsonData JsonDataToValue(JsonData data, string propertyName)
        {
            return data[propertyName];
        }

        /// <summary>
        /// Scans the entries of an object-type JsonData in order; when no key matches, the returned
        /// entry has a null Key and Value.
        /// </summary>
        public static System.Collections.DictionaryEntry getEntity(JsonData data, string propertyName)
        {
            System.Collections.DictionaryEntry entity = new System.Collections.DictionaryEntry();
            foreach (System.Collections.DictionaryEntry a in data)
            {
                if (a.Key.ToString() == propertyName)
                {
                    entity = a;
                    break;
                }
            }
            return entity;
        }

        public static int getInt(JsonData jsonData, String param)
        {
            try
            {
                // The value goes through its string form, so the JSON string "12" parses to 12
                // just like the number 12.
                return int.Parse(jsonData[param].ToString());
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        public static float getFloat(JsonData jsonData, String param)
        {
            try
            {
                return float.Parse(jsonData[param].ToString());
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        public static Boolean getBool(JsonData jsonData, String param)
        {
            try
            {
                return Boolean.Parse(jsonData[param].ToString());
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public static String getString(JsonData jsonData, String param)
        {
           
            try
            {
                return jsonData[param].ToString();
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public static JsonData getJsonData(JsonData jsonData, String param)
        {
            try
            {
                return jsonData[param];
            }
            catch (Exception e)
            {
                return null;
            }
        }
	}
}
