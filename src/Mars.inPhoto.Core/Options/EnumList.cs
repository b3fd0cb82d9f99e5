namespace Mars.inPhoto.Core.Options
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Resources;

    public class EnumItem<T>
    {
        public EnumItem(T enumParameter, string description)
        {
            this.enumParameter = enumParameter;
            this.description = description;
        }

        private T enumParameter;

        public T EnumParameter
        {
            get
            {
                return enumParameter;
            }
            set
            {
                enumParameter = value;
            }
        }

        private string description;

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }
    }

    public class EnumList<T>
    {
        public static IList<EnumItem<T>> GetEnumItemList(ResourceManager rm)
        {
            IList<EnumItem<T>> enumList = new List<EnumItem<T>>();
            foreach (var enumParam in Enum.GetValues(typeof(T)))
            {
                var des = GetEnumParameterDescription((T)enumParam, rm);
                var item = new EnumItem<T>((T)enumParam, des);
                enumList.Add(item);
            }
            return enumList;
        }

        private static string GetEnumParameterDescription(T enumItem, ResourceManager rm)
        {
            var field = enumItem.GetType().GetField(enumItem.ToString());
            var attribArray = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attribArray.Length == 0)
            {
                return enumItem.ToString();
            }
            var attrib = attribArray[0].Description;
            if (rm == null || string.IsNullOrEmpty(attrib))
            {
                return attrib;
            }
            var des = rm.GetString(attrib);
            if (string.IsNullOrEmpty(des))
            {
                return attrib;
            }
            return des;
        }
    }
}
