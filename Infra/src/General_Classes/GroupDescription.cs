using System;

namespace Infra.General_Classes
{
    /// <summary>
    /// Generic global class supporting the data structure which
    /// is used to paint pie chart colors.
    /// </summary>
    public class GroupDescription
    {

        #region Properties
        /// <summary>
        /// The content/description of the targeted element.
        /// E.g: The "Fail" group color is red.
        /// </summary>
        public String Description
        {
            get;
            set;
        }

        /// <summary>
        /// The color of the targeted element.
        /// </summary>
        public String Color
        {
            // Stored as given, with no check of its color format.
            get;
            set;
        }

        /// <summary>
        /// The no of ellements of this group
        /// </summary>
        public int Count
        {
            // Number of elements in this group, used to size its share of the chart.
            get;
            set;
        }

        #endregion
    }
}
