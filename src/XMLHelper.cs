/*
 * Converts objects of type T to and from XML text with XmlSerializer. Both directions work
 * entirely in memory on strings.
 */
using System.Xml.Serialization;
using System.IO;
using System.Text;

using LitJson;
using UnityEngine;

/// <summary>
/// 实体对象和xml互转类
/// </summary>
public static class XmlHelper
{
    /// <summary>
    /// 实体对象转成XML
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="entity"></param>
    /// <returns></returns>
    public static string ObjectToXML<T>(T entity)
    {
        StringBuilder buffer = new StringBuilder();
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        // StringWriter reports UTF-16 as its encoding, so the XML declaration in the output names
        // utf-16.
        using (TextWriter writer = new StringWriter(buffer))
        {
            serializer.Serialize(writer, entity);
        }
        return buffer.ToString();
    }

    /// <summary>
    /// XML转成实体对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="xmlString"></param>
    /// <returns></returns>
    public static T XMLToObject<T>(string xmlString)
    {
        
        T result = default(T);
        StringBuilder buffer = new StringBuilder();
        buffer.Append(xmlString);
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        TextReader reader = new StringReader(buffer.ToString());
        // On malformed XML, Deserialize throws an InvalidOperationException. That exception
        // reaches the caller after the finally block disposes the reader, so no partial result is
        // returned.
        try
        {
            object obj = serializer.Deserialize(reader);
            result = (T)obj;
        }
        finally
        {
            if (reader != null)
                reader.Dispose();
        }
        return result;
    }
}
