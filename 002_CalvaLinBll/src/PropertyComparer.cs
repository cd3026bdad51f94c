/*
 * Compares two objects by the value of one property described by a PropertyDescriptor, for sorting
 * in either direction. The constructor and SetPropertyAndDirection both pick the default comparer
 * for the property's type. They also set a sign of 1 or -1 that multiplies each result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalvaLin.Bll
{
    public class PropertyComparer<T> : IComparer<T>
    {
        private System.Collections.IComparer comparer;
        private PropertyDescriptor propertyDescriptor;
        private int reverse;

        public PropertyComparer(PropertyDescriptor property,ListSortDirection direction)
        {
            propertyDescriptor = property;
            Type comparerForPropertyType =
                typeof(Comparer<>).MakeGenericType(property.PropertyType);
            // Reflection reads the static Comparer<T>.Default for the property's type. It is used
            // through the non-generic IComparer so that the object values from GetValue can be
            // compared.
            comparer = (System.Collections.IComparer)comparerForPropertyType.InvokeMember(
                "Default",
                System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.GetProperty,
                null, null, null);
            SetListSortDirection(direction);
        }

        #region IComparer<T> Members

        public int Compare(T x, T y)
        {
            // A descending direction sets the sign to -1. For an int property holding 3 and 5, the
            // default comparer returns a negative value, which becomes positive, so 5 sorts first.
            return reverse*comparer.Compare(propertyDescriptor.GetValue(x),
                propertyDescriptor.GetValue(y));
        }

        #endregion

        private void SetPropertyDescriptor(PropertyDescriptor descriptor)
        {
            propertyDescriptor = descriptor;
            comparer = (System.Collections.IComparer)typeof(Comparer<>)
                .MakeGenericType(descriptor.PropertyType).InvokeMember(
                "Default",
                System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.GetProperty,
                null, null, null);
        }

        private void SetListSortDirection(ListSortDirection direction)
        {
            reverse = direction == ListSortDirection.Ascending ? 1 : -1;
        }

        public void SetPropertyAndDirection(PropertyDescriptor descriptor, ListSortDirection direction)
        {
            SetPropertyDescriptor(descriptor);
            SetListSortDirection(direction);
        }
    }
}
