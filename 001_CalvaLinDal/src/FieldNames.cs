/*
 * Adds an extension method on IDataRecord that maps each column name to its ordinal position;
 * Dictionary.Add throws ArgumentException when two columns share a name.
 */
using System;
using System.Collections.Generic;
using CalvaLin.BusinessEntities;
using System.Data.Common;
using System.Data;

namespace CalvaLin.Dal
{
    public static class FieldNames
    {
        public static Dictionary<String,Int32> GetAllNames(this IDataRecord record)
        {
            Dictionary<String,Int32> returnValue = new Dictionary<string,int>();

            for(int i=0;i< record.FieldCount ;i++)
            {
                returnValue.Add(record.GetName(i), i);
            }
            return returnValue;
        }
    }
}
