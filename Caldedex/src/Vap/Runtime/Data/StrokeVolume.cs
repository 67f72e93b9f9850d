/*
 * Pairs a decimal value with a display text, a URL and a free Tag object, and compares instances
 * by Text alone.
 */
using System;

namespace Caldedex.Vap.Runtime.Data
{
    public class StrokeVolume
    {
        public StrokeVolume(decimal value, string text, string url)
		{
			this.Text = text;
			this.Url = url;
			this.Value = value;
		}	

		public decimal Value
		{
			get;
			set;
		}

		public string Text
		{
			get;
			set;
		}

		public string Url
		{
			get;
			set;
		}

		public object Tag
		{
			get;
			set;
		}

		/// <summary>
		/// Two instances with the same Text but different Value or Url are equal. GetHashCode
		/// hashes Text as well, so hashing agrees with equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool rc = false;
			if (obj is StrokeVolume)
			{
				StrokeVolume sv = obj as StrokeVolume;
				rc = sv.Text.Equals(this.Text);
			}
			return rc;
		}

		public override int GetHashCode()
		{
			int tHashCode = this.Text.GetHashCode();
			return tHashCode;
		}
    }
}
