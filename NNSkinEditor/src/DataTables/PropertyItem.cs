/*
 * Wraps one reflected property of an object so it can be edited as a bound row. The constructor
 * reads the property's current value into Value. Each later change to Value is written back
 * through reflection inside the NotifyPropertyChanged override, so the write happens only when a
 * Value notification is raised. Numeric properties have their input filtered to a parsable number
 * before conversion.
 */
using NNViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NNSkinEditor.DataTables
{
    public class PropertyItem : ViewModel
    {
        PropertyInfo _property;
        /// <summary>
        /// Holds the edited value as given, which may be a string even for a numeric property,
        /// until the override converts it.
        /// </summary>
        object _value;

        public PropertyItem(object obj, PropertyInfo property)
        {
            _property = property;
            Context = obj;

            Name  = _property.Name;
            Value = _property.GetValue(Context) ?? string.Empty;
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            if (info == nameof(Value))
            {
                // Numeric input is reduced to a sign, digits and a point before conversion so
                // Convert.ChangeType does not throw on stray characters. A nullable property takes
                // a value of its underlying type.
                if (IsNumeric(_property.PropertyType))
                    _value = GetNumbers(_value);

                // Convert.ChangeType parses the filtered text, so for a double property "-12.5"
                // becomes -12.5.
                _property.SetValue(Context, Convert.ChangeType(_value, Nullable.GetUnderlyingType(_property.PropertyType) ?? _property.PropertyType));
            }
        }
        public string Name
        {
            get => Getstring(nameof(Name));
            set => SetValue(nameof(Name), value);
        }

        public object Value
        {
            get => _value;
            // _value is assigned before SetValue runs, so the override already sees the new value
            // when the notification fires.
            set => SetValue(nameof(Value), _value = value);
        }

        /// <summary>
        /// Returns a string built only from allowed characters. Example for a double property:
        /// "a-1.2.3" drops 'a', drops '-' because it sits at index 1 of the original string, keeps
        /// only the first point and gives "1.23".
        /// </summary>
        string GetNumbers(object obj)
        {
            if (obj == null)
                return "0";

            string modString = obj.ToString();
            // Double, float and decimal properties keep a decimal point, only the first one; a
            // leading minus sign is kept.
            var type = Nullable.GetUnderlyingType(_property.PropertyType) ?? _property.PropertyType;
            bool pointAllowed = type == typeof(Double) || type == typeof(Single) || type == typeof(Decimal);

            var num = "0123456789";
            var newString = new string(modString.Where((c, i) =>
            {
                if (c == '-' && i == 0)
                    return true;
                // The assignment clears the flag so later points are rejected, and the || true
                // still keeps this point.
                if (c == '.' && pointAllowed)
                    return (pointAllowed = false) || true;
                else if (num.Contains(c))
                    return true;

                return false;
            }).ToArray());

            // Input with no digits, or only a minus sign, becomes "0".
            if (string.IsNullOrEmpty(newString) || newString == "-")
                return "0";

            // Drops one leading zero unless a point follows: "05" gives "5", "0.5" stays, and
            // "007" gives "07".
            if (newString.ToCharArray().Count() > 1)
                if (newString[0] == '0' && newString[1] != '.')
                    newString = newString.Substring(1);

            return newString;
        }

        private static readonly HashSet<Type> NumericTypes = new HashSet<Type>()
        {
            typeof(int),  typeof(double),  typeof(decimal),
            typeof(long), typeof(short),   typeof(sbyte),
            typeof(byte), typeof(ulong),   typeof(ushort),
            typeof(uint), typeof(float)
        };

        /// <summary>
        /// Nullable types are unwrapped first, so int? counts as numeric.
        /// </summary>
        public static bool IsNumeric(Type myType)
        {
            return NumericTypes.Contains(Nullable.GetUnderlyingType(myType) ?? myType);
        }

        public object Context { get; private set; }
    }
}
