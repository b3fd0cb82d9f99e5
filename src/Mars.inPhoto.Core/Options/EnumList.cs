/*
 * Builds, for an enum type, a list that pairs each value with a display text. The text comes from
 * the value's Description attribute and can be localized through a ResourceManager, for use where
 * options are shown as choices.
 */
namespace Mars.inPhoto.Core.Options
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Resources;

    /// <summary>
    /// Plain holder pairing an enum value with its display text.
    /// </summary>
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
        /// <summary>
        /// T must be an enum type, or Enum.GetValues throws; items follow the order GetValues
        /// returns.
        /// </summary>
        public static IList<EnumItem<T>> GetEnumItemList(ResourceManager rm)
        {
            IList<EnumItem<T>> enumList = new List<EnumItem<T>>();
            foreach (var enumParam in Enum.GetValues(typeof(T)))
            {
                var description = GetEnumParameterDescription((T)enumParam, rm);
                enumList.Add(new EnumItem<T>((T)enumParam, description));
            }
            return enumList;
        }

        /// <summary>
        /// The attribute text serves as a resource key. With a value Fast marked
        /// [Description("SpeedFast")], the result is the resource string for SpeedFast. It falls
        /// back to SpeedFast itself if rm is null or has no non-empty entry. An unmarked value
        /// yields its name, Fast.
        /// </summary>
        private static string GetEnumParameterDescription(T enumItem, ResourceManager rm)
        {
            var field = enumItem.GetType().GetField(enumItem.ToString());
            var attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
            {
                return enumItem.ToString();
            }
            var descriptionKey = attributes[0].Description;
            if (rm == null || string.IsNullOrEmpty(descriptionKey))
            {
                return descriptionKey;
            }
            var localizedDescription = rm.GetString(descriptionKey);
            if (string.IsNullOrEmpty(localizedDescription))
            {
                return descriptionKey;
            }
            return localizedDescription;
        }
    }
}
