/*
 * Holds the inputs for one print run: the host, the template, the article and motor data, the
 * capacity data, the operation-limits bitmap, the cover-letter and address fields, and the chosen
 * options. Values is a free-form dictionary for extra data. Reading a missing key from it gives
 * null or a given default instead of throwing.
 */
using System.Drawing;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using System.Collections.Generic;

namespace Caldedex.Vap.Runtime.BLL.Print
{
    public class PrintArgs
    {
        public PrintArgs(IVapHost appHost)
        {
            AppHost = appHost;
            Values = new PrintArgValues();
        }

        public IVapHost AppHost { get; }

        public PrintTemplate Template { get; set; }

        public Article Article { get; set; }

        public VapMotor Motor { get; set; }

        public VapCapacityData CapactiyData { get; set; }

        public VapCapacityData SeprCapactiyData { get; set; }

        public Bitmap OperationLimitImage { get; set; }

        /// <summary>
        /// Read from the host on each access, not stored here.
        /// </summary>
        public IStringResources ResMan => AppHost.ResMan;

        /// <summary>
        /// Created in the constructor, so it is never null and cannot be replaced from outside.
        /// </summary>
        public PrintArgValues Values { get; private set; }

        public string ReturnAddress { get; set; }

        public string ReceiverAddress { get; set; }

        public bool CoverLetter { get; set; }

        public object CoverLetterText { get; set; }

        public PrintOptions SelectedOptions { get; set; }

        public string Subject { get; set; }
        public string Date { get; set; }
        public string ShortSign { get; set; }
        public string DirectDial { get; set; }

		public class PrintArgValues : Dictionary<string, object>
		{
			/// <summary>
			/// Hides the Dictionary indexer with new, not override. The null-on-missing read
			/// therefore only applies when the object is typed as PrintArgValues; through a
			/// Dictionary reference, a missing key still throws.
			/// </summary>
			public new object this[string key]
			{
				get
				{
					return GetValue(key);
				}
				set
				{
					base[key] = value;
				}
			}

			public object GetValue(string key)
			{
				return TryGetValue(key, out var value) ? value : null;
			}

			public T GetValue<T>(string key, T defaultValue = default(T))
			{
				// A missing key returns the default value, but a present value of the wrong type throws
				// on the cast.
				return TryGetValue(key, out var value) ? (T)value : defaultValue;
			}
		}

	}
}
