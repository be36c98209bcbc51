/*
 * Maps one DataRow onto a new OperationInfo by reflection. FillAccordingProperties picks the
 * top-level properties that carry the root attribute type, and FillSubProperty then walks each
 * one's type. Value-type and string properties get a value from their attribute's ExtractValue,
 * settable attributes replace a whole object, and other objects are descended into recursively.
 * Subclasses override ExtractValue to turn one or more columns into the target value, using
 * GetAnyLikeInteger and GetWeekDay as shared helpers. The walk writes into the objects the
 * properties already hold and does not create nested objects itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

using Infra;
using Infra.RobotObjects;

namespace Server.Data_History.Mapping
{
    public class MappingAttribute : Attribute
    {
        #region members
        /// <summary>
        /// Column read by the default ExtractValue; subclasses that read several columns keep the
        /// others in their own fields.
        /// </summary>
        protected string ColName;
        /// <summary>
        /// When true, FillSubProperty assigns the ExtractValue result to a class-typed property
        /// whole instead of descending into it.
        /// </summary>
        protected bool SettableClass;
        /// <summary>
        /// Fixed reference moment for GetWeekDay; every constructor sets the same value.
        /// </summary>
        protected DateTime SureSunday;
        /// <summary>
        /// Exclusive upper bound checked by SetSimpleValue; 0 turns the check off.
        /// </summary>
        private long MaxPossible;

        #endregion

        /// <summary>
        /// All map attributes accept at least column name as parameter
        /// </summary>
        /// <param name="ColumnName"></param>
        /// <param name="settable"></param>
        public MappingAttribute(string ColumnName, bool settable)
        {
            this.ColName = ColumnName;
            this.SettableClass = settable;
            this.SureSunday = new DateTime(2020, 11, 1);
        }

        /// <summary>
        /// Leaves SettableClass false and MaxPossible 0, so properties tagged this way get no bound
        /// check.
        /// </summary>
        public MappingAttribute()
        {
            this.ColName = "none";
            this.SureSunday = new DateTime(2020, 11, 1);
        }

        /// <summary>
        /// The one-argument form lands here too, since maximum defaults to 0, which means no bound.
        /// </summary>
        public MappingAttribute(string ColumnName, long maximum = 0)
        {
            this.ColName = ColumnName;
            this.SettableClass = false;
            this.MaxPossible = maximum;
            this.SureSunday = new DateTime(2020, 11, 1);
        }

        /// <summary>
        /// Enable to extract the value according the desire translation algorithm
        /// </summary>
        /// <param name="db_Source"></param>
        /// <returns></returns>
        public virtual Object ExtractValue(System.Data.DataRow db_Source)
        {
            // The DataRow indexer throws ArgumentException for an unknown column and returns
            // DBNull.Value for a database null.
            return db_Source[this.ColName];
        }

        /// <summary>
        /// Reads any column as text, with null and DBNull both giving an empty string.
        /// </summary>
        public string ExtractValue(System.Data.DataRow db_Source, string column)
        {
            Object value = db_Source[column];

            if (value == null) return "";
            if (value == DBNull.Value) return "";

            return value.ToString();
        }

        public OperationInfo FillAccordingProperties(Type rootAttribute, System.Data.DataRow row)
        {
            // Only the top level is matched by exact attribute type, while FindBy also accepts
            // subclasses, so top-level properties must carry the root type itself.
            OperationInfo op_inf = new OperationInfo();
            PropertyInfo[] props = op_inf.GetType().GetProperties();
            List<PropertyInfo> simpleProps = props.Where(eachPr => MappedToDb(eachPr, rootAttribute)).ToList();

            foreach (PropertyInfo prop in simpleProps)
            {
                // Values are written into the object this property already holds; if it is null,
                // the nested SetValue calls throw because they have no target instance.
                object popInstance = prop.GetValue(op_inf);
                FillSubProperty(rootAttribute, prop, popInstance, row);
            }

            return op_inf;
        }

        private bool MappedToDb(PropertyInfo eachPr, Type rootAttribute)
        {
            // CustomAttributeData is compared by exact type, so an attribute derived from
            // rootAttribute does not qualify here.
            foreach (CustomAttributeData cData in eachPr.CustomAttributes)
            {
                if (cData.AttributeType == rootAttribute)
                {
                    return true;
                }
            }
            return false;
        }

        private void FillSubProperty(Type rootAttribute, PropertyInfo rootProp, object popInstance, DataRow row)
        {
            List<PropertyInfo> props = this.FindBy(rootProp, rootAttribute);
            foreach (var prop in props)
            {
                // Nullable value types such as DateTime? count as value types, so attributes that
                // return null still take the SetSimpleValue path.
                if (prop.PropertyType.IsValueType)
                {
                    SetSimpleValue(prop, popInstance, row, rootAttribute);
                }
                else if (prop.PropertyType == typeof(string))
                {
                    SetSimpleValue(prop, popInstance, row, rootAttribute);
                }
                else
                {
                    // Cast throws if the property carries any attribute that is not a
                    // MappingAttribute; FindBy has already ensured at least one match, so the
                    // result is not null.
                    MappingAttribute setContainer =
                        GetRelevantAlgorithm(prop.GetCustomAttributes().Cast<MappingAttribute>(), rootAttribute);

                    // Settable attributes return a complete object or array to assign; other
                    // attributes leave the existing object to be filled property by property.
                    if (setContainer.SettableClass == true)
                    {
                        SetSimpleValue(prop, popInstance, row, rootAttribute, setContainer);
                    }
                    else
                    {
                        // Recursion goes one level deeper per nested class and reads the same row
                        // at every level.
                        object classProp = prop.GetValue(popInstance);
                        FillSubProperty(rootAttribute, prop, classProp, row);
                    }
                }
            }
        }

        /// <summary>
        /// set simple value to corresponding property
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="popInstance"></param>
        /// <param name="row"></param>
        /// <param name="rootAttribute"></param>
        /// <param name="setContainer"></param>
        private void SetSimpleValue(PropertyInfo classProp, object popInstance, DataRow row, Type rootAttribute,
            MappingAttribute setContainer)
        {

            // No bound check or DBNull handling happens on this path; the ExtractValue result is
            // set as is.
            object value=setContainer.ExtractValue(row);

            classProp.SetValue(popInstance, value);

        }

        private void SetSimpleValue(PropertyInfo simpleProp, object popInstance, DataRow row, Type rootAttribute)
        {
            MappingAttribute setContainer =
                GetRelevantAlgorithm(simpleProp.GetCustomAttributes().Cast<MappingAttribute>(), rootAttribute);

            object dbValue = setContainer.ExtractValue(row);

            // Example: with MaxPossible 100, a value of 250 is skipped and the property keeps what
            // it held, while 40 is set. DBNull parses as 0, so it passes and becomes the type's
            // default.
            if (setContainer.MaxPossible == 0)
            {
                SetOrDefault(simpleProp, popInstance, dbValue);
            }
            else
            {
                long valueAsInt = GetAnyLikeInteger(dbValue);

                if (valueAsInt < setContainer.MaxPossible)
                {
                    SetOrDefault(simpleProp, popInstance, dbValue);
                }
            }
        }

        private void SetOrDefault(PropertyInfo simpleProp, object popInstance, object dbData)
        {
            if (dbData != DBNull.Value)
            {
                // PropertyInfo.SetValue converts no more than primitive widening, so the column's
                // type must fit the property, e.g. a long column cannot fill an int property.
                simpleProp.SetValue(popInstance, dbData);
            }
            else
            {
                // DBNull becomes the default value of the property type, for example false for
                // bool and 0 for int.
                simpleProp.SetValue(popInstance, BuildDefaultValue(simpleProp.PropertyType));
            }
        }

        private object BuildDefaultValue(Type propertyType)
        {
            if (propertyType == typeof(bool)) return false;
            if (propertyType == typeof(int)) return 0;
            // Activator.CreateInstance on a value type gives its zeroed value; reference types get
            // null.
            return propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null;
        }

        private MappingAttribute GetRelevantAlgorithm(IEnumerable<MappingAttribute> allAttributes, Type rootAttribute)
        {
            // Returns the first attribute whose type is rootAttribute or a subclass of it, or null
            // if there is none.
            MappingAttribute alg = allAttributes.Where(eachA =>
                eachA.GetType().IsSubclassOf(rootAttribute) ||
                eachA.GetType() == rootAttribute).FirstOrDefault();
            return alg;
        }

        /// <summary>
        /// find properties with specific attribute
        /// </summary>
        /// <param name="properties"></param>
        /// <param name="attribute_type"></param>
        /// <returns></returns>
        private List<PropertyInfo> FindBy(PropertyInfo rProp, Type type_of_attribute)
        {
            var result = new List<PropertyInfo>();

            // Only public properties are searched. GetCustomAttribute also matches subclasses of
            // the attribute type and throws AmbiguousMatchException if a property has more than
            // one match.
            PropertyInfo[] a_list = rProp.PropertyType.GetProperties();
            for (int i = 0; i < a_list.Length; i++)
            {
                var atr = a_list[i].GetCustomAttribute(type_of_attribute);
                if (atr != null)
                {
                    result.Add(a_list[i]);
                }
            }
            return result;
        }

        public long GetAnyLikeInteger(object anyInt)
        {
            // long.TryParse sets the out value to 0 on failure, so DBNull (empty text), decimals
            // such as 3.5 and other non-integer text give 0, not −1. A null argument throws.
            long valueAsInt = -1;
            long.TryParse(anyInt.ToString(), out valueAsInt);

            return valueAsInt;
        }


        /// <summary>
        /// this function is for date time translation to form date and time
        /// </summary>
        /// <param name="dtNow"></param>
        /// <param name="sureSunday"></param>
        /// <param name="dbValue"></param>
        /// <param name="multiplyer"></param>
        /// <returns></returns>
        protected DateTime GetWeekDay(DateTime dtNow, DateTime sureSunday, object dbValue, int multiplyer)
        {
            // DBNull yields MinValue. Otherwise the counter times multiplyer gives milliseconds
            // after SureSunday, and only that moment's weekday and time of day are kept.
            if (dbValue != DBNull.Value)
            {
                long valueAsInt = GetAnyLikeInteger(dbValue);
                if (valueAsInt == 0xffff) return DateTime.MinValue; 
                
                valueAsInt *= multiplyer;
                // One millisecond is 10,000 ticks. Example: counter 1500 with multiplyer 60000 is
                // 90,000,000 ms, one day and one hour after the reference.
                TimeSpan delta = new TimeSpan((long)valueAsInt * 10000);

                DateTime stampSureSunday = sureSunday.Add(delta);
                // DayOfWeek runs from Sunday = 0 to Saturday = 6, so the shift stays within
                // dtNow's Sunday-to-Saturday week; a stamp on Monday with dtNow on a Wednesday
                // gives −2, two days before dtNow.
                int daysToWeekDay = (int)stampSureSunday.DayOfWeek - (int)dtNow.DayOfWeek;

                // Rebuilding from the date parts drops dtNow's own time and any milliseconds of
                // the stamp.
                DateTime stampSureSundayInThisWeek = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day,
                    stampSureSunday.Hour, stampSureSunday.Minute, stampSureSunday.Second);
                stampSureSundayInThisWeek = stampSureSundayInThisWeek.AddDays(daysToWeekDay);
                return stampSureSundayInThisWeek;
            }
            return DateTime.MinValue;
        }

        internal DateTime GetSimpleDate(object columnWithDate)
        {
            if (columnWithDate != DBNull.Value)
            {
                // The unboxing cast throws unless the column holds a DateTime.
                return (DateTime)columnWithDate;
            }
            return DateTime.MinValue;
        }
    }
}
