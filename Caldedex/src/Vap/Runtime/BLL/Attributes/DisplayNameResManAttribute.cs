/*
 * Gives a component-model display name looked up by key in a string-resource source, which a
 * static factory shared by all instances supplies each time it is read.
 */
using System;
using System.ComponentModel;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;

namespace Caldedex.Vap.Runtime.BLL.Attributes
{
	public class DisplayNameResManAttribute : DisplayNameAttribute
    {
        public static Func<IStringResources> GetResMan { get; set; }

        private readonly string name;

        public DisplayNameResManAttribute(string name)
        {
            this.name = name;
        }

        public override string DisplayName
        {
            // Returns null when the factory returns no resource source.
            get { return GetResMan()?[name]; }
        }
    }
}
