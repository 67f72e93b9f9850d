/*
 * Gives a component-model description that is looked up by key in a string-resource source, which
 * a static factory delegate supplies each time the description is read.
 */
using System;
using System.ComponentModel;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;

namespace Caldedex.Vap.Runtime.BLL.Attributes
{
    public class DescriptionResManAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Shared by every instance of this attribute, so it must be set before any Description is
        /// read; while it is null, Description returns null.
        /// </summary>
        public static Func<IStringResources> GetResMan { get; set; }

        private readonly string name;

        public DescriptionResManAttribute(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Resolved again on every read and never cached in the attribute.
        /// </summary>
        public override string Description { get { return GetResMan?.Invoke()[name]; } }
    }
}
