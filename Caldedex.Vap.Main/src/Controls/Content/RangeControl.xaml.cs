/*
 * Lets the user enter a from, to and step range and turns it into an array of doubles. Values runs
 * in one of two modes. When FixValueCount is positive it builds exactly that many entries, using
 * double.MinValue as a filler once ValueTo is passed. Otherwise it steps from ValueFrom up to
 * ValueTo. Either way, the result is sorted by SortOrder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Interfaces;
using Caldedex.Vap.Main.Code.Localization;
using Caldedex.Vap.Runtime.Base;
using Caldedex.Vap.Tools;

namespace Caldedex.Vap.Main.Controls.Content
{
	/// <summary>
	/// Interaction logic for RangeControl.xaml
	/// </summary>
	public partial class RangeControl : UserControlBase
	{
		public RangeControl()
		{
			InitializeComponent();

            // Zero selects the open-ended stepping mode in Values.
            FixValueCount = 0;
		}

	    public bool EnableSteps
	    {
	        // EnableSteps is simply the inverse of the step control's ReadOnly flag.
	        get { return !ValueControlSteps.ReadOnly; }
	        set { ValueControlSteps.ReadOnly = !value; }
	    }

	    public string Title
		{
			get { return TextBlockTitle.Text; }
			set { TextBlockTitle.Text = value; }
		}

		public double ValueFrom
		{
			get { return ValueControlFrom.Value; }
			set { ValueControlFrom.Value = value; }
		}

		public double ValueTo
		{
			get { return ValueControlTo.Value; }
			set { ValueControlTo.Value = value; }
		}

		public double ValueStep
		{
			get { return ValueControlSteps.Value; }
			set { ValueControlSteps.Value = value; }
		}

		public double[] Values
		{
		    get
		    {
                var newVals = new List<double>();

			    // Fixed mode: with From 10, Step 5, To 20 and count 4, the entries are 10, 15, 20
			    // and double.MinValue. The filler keeps the array length equal to FixValueCount,
			    // and it sorts to the front when ascending.
			    if (FixValueCount > 0)
			    {
                    for (int i = 0; i < FixValueCount; i++)
                    {
                        double iVal = ValueFrom + (ValueStep * i);
                        newVals.Add(iVal <= ValueTo ?  iVal : double.MinValue);    
                    }
                }
                else
			    {
                    // The ValueStep > 0 check keeps a zero or negative step from looping forever;
                    // it then returns an empty array, as does From greater than To. From 2, To 3,
                    // Step 0.5 gives 2, 2.5, 3.
                    for (double d = ValueFrom; ValueStep > 0 && d <= ValueTo; d += ValueStep)
			        {
                        newVals.Add(d);
			        }
                }

                // The comparison is swapped for descending order instead of reversing afterwards.
                newVals.Sort((x, y) => SortOrder == ListSortDirection.Ascending ? x.CompareTo(y) : y.CompareTo(x));

			    return newVals.ToArray();
			}
		}

		public double MinValue
		{
			get { return ValueControlFrom.MinValue; }
			// The limit is applied to both the from and the to control, while the getter reads
			// only the from control.
			set { ValueControlFrom.MinValue = ValueControlTo.MinValue = value; }
		}

		public double MaxValue
		{
			get { return ValueControlFrom.MaxValue; }
			set { ValueControlFrom.MaxValue = ValueControlTo.MaxValue = value; }
		}

        public int FixValueCount { get; set; }

        public ListSortDirection SortOrder { get; set; }
	}
}
