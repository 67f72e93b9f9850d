/*
 * Carries the inputs for one print job: the template, the article and its capacity data, an
 * operation-limit image, string resources, and letter fields. It also holds a free-form key/value
 * bag for further values.
 */
using System.Collections.Generic;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Main.Code.Helper;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Caldedex.Vap.Runtime.BLL.Print;
using Caldedex.Vap.Runtime.BLL.Helper;

namespace Caldedex.Vap.Main.Code.Print
{
	public class PrintArgs
	{
		public class PrintArgValues : Dictionary<string, object>
		{
			/// <summary>
			/// This indexer hides the base one. A missing key reads as null instead of throwing,
			/// and a set adds or overwrites. Callers that hold the object as a plain Dictionary
			/// still get the throwing base indexer.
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
				object val;
				if (TryGetValue(key, out val))
				{
					return val;
				}

				return null;
			}

			/// <summary>
			/// The fallback applies only to a missing key. A stored value of another type throws
			/// InvalidCastException, and a stored null throws when T is a value type.
			/// </summary>
			public T GetValue<T>(string key, T fallback)
			{
				object val;
				if (TryGetValue(key, out val))
				{
					return (T)val;
				}

				return fallback;
			}
		}

		#region **************************** properties ****************************

		public PrintTemplate Template { get; set; }

		public Article Article { get; set; }

		public VapCapacityData CapactiyData { get; set; }

        public System.Drawing.Bitmap OperationLimitImage { get; set; }

		public StringResources ResMan { get; set; }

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

		#endregion
		
		public PrintArgs()
		{
			// Values is created once here and has a private setter, so callers share this single
			// bag.
			Values = new PrintArgValues();
		}
	}
}
