using System;
using System.Reflection;

	public class ObjectUtil
	{
		public ObjectUtil ()
		{

		}

		/// <summary>
		/// Copies each public property to the same-named property on targetObj, converted to the
		/// source property's type. Any property that fails is skipped silently. Returns null if
		/// either argument is null.
		/// </summary>
		public static object copyObjectToObject(object currentObj, object targetObj)
        {
            if (currentObj == null || targetObj == null)
            {
                return null;
            }

            Type curType = currentObj.GetType();
            Type targetType = targetObj.GetType();
            PropertyInfo[] Properties = curType.GetProperties();
            foreach (PropertyInfo Propertie in Properties)
            {
                try
                {
                    object value = Propertie.GetValue(currentObj, null);
                    value = Convert.ChangeType(value, Propertie.PropertyType);
                    PropertyInfo targetPropertie = targetType.GetProperty(Propertie.Name);
                    targetPropertie.SetValue(targetObj, value, null);
                }
                catch (Exception e)
                {
                    continue;
                }
            }
            return targetObj;
        }


	}
