/*
 * Attaches a string to enum members through the StringValue attribute and reads it back by
 * reflection.
 */
using UnityEngine;
using SevenZip;
using System;

public class StringValue : System.Attribute
{
    private string _value;
    
    public StringValue(string value)
    {
        _value = value;
    }
    
    public string Value
    {
        get { return _value; }
    }
    
}

public static class StringEnum
{
    
    /// <summary>
    /// Looks up the enum field by its name and returns the first StringValue attached to it, or
    /// null when the member has none.
    /// </summary>
    public static string GetStringValue(Enum value)
    {
        string output = null;
        Type type = value.GetType();
        
        //Look for our 'StringValueAttribute' 
        
        //in the field's custom attributes
        
        System.Reflection.FieldInfo fi = type.GetField(value.ToString());
        StringValue[] attrs =
            fi.GetCustomAttributes(typeof(StringValue),
                                   false) as StringValue[];
        if (attrs.Length > 0)
        {
            output = attrs[0].Value;
        }
        
        return output;
    }
}
