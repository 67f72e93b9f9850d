/*
 * Merges Word documents and copies formatting by reflection. Both append methods import each
 * source section with its own formatting kept and copy the destination's first-section page setup
 * onto it through SetPageSetup. AppendContent then merges the section's content into the last
 * section, while AppendDocument adds it as a new section. CopyFormatting walks the property trees
 * of two objects, using a third as a baseline.
 */
using Aspose.Words;
using System;
using System.Reflection;

namespace Caldedex.Vap.Runtime.BLL.Helper
{
	public static class AsposeWordsHelper
	{
		public static void AppendContent(Document destinationDocument, Document sourceDocument)
		{
			foreach (Section item in sourceDocument.Sections)
			{
				Section section = (Section)((DocumentBase)destinationDocument).ImportNode(item, isImportChildren: true, ImportFormatMode.KeepSourceFormatting);
				SetPageSetup(destinationDocument.FirstSection.PageSetup, section.PageSetup);
				destinationDocument.LastSection.AppendContent(section);
			}
		}

		public static void AppendDocument(Document destinationDocument, Document sourceDocument)
		{
			foreach (Section item in sourceDocument.Sections)
			{
				Section section = (Section)((DocumentBase)destinationDocument).ImportNode(item, isImportChildren: true, ImportFormatMode.KeepSourceFormatting);
				SetPageSetup(destinationDocument.FirstSection.PageSetup, section.PageSetup);
				// Set after SetPageSetup so that the copied SectionStart value is overridden and
				// each appended section begins on a new page.
				section.PageSetup.SectionStart = SectionStart.NewPage;
				destinationDocument.Sections.Add(section);
			}
		}

		/// <summary>
		/// Callers pass the destination document's first-section setup as source, so the imported
		/// section takes on that layout; only writable properties whose source counterpart has the
		/// same name and type, is readable and holds a non-null value are copied.
		/// </summary>
		public static void SetPageSetup(PageSetup source, PageSetup destination)
		{
			PropertyInfo[] properties = destination.GetType().GetProperties();
			foreach (PropertyInfo propertyInfo in properties)
			{
				if (!propertyInfo.CanWrite)
				{
					continue;
				}
				PropertyInfo property = source.GetType().GetProperty(propertyInfo.Name);
				if (property != null && property.PropertyType.Equals(propertyInfo.PropertyType) && property.CanRead)
				{
					object value = property.GetValue(source, null);
					if (value != null)
					{
						propertyInfo.SetValue(destination, Convert.ChangeType(value, property.PropertyType), null);
					}
				}
			}
		}

		/// <summary>
		/// Copies a source value into dest only where dest still equals compare, so values already
		/// changed in dest are kept. For example, compare false, dest false and source true gives
		/// dest true, while a dest of true stays true. Indexed properties and null source values
		/// are skipped.
		/// </summary>
		public static void CopyFormatting(object source, object dest, object compare)
		{
			PropertyInfo[] properties = source.GetType().GetProperties();
			foreach (PropertyInfo propertyInfo in properties)
			{
				if (!propertyInfo.CanRead || propertyInfo.GetIndexParameters().Length != 0)
				{
					continue;
				}
				object value = propertyInfo.GetValue(source, null);
				if (value == null)
				{
					continue;
				}
				// Read-only reference-type properties are recursed into, so the nested object's
				// members are copied by the same rule.
				if (value.GetType().IsClass && !propertyInfo.CanWrite)
				{
					CopyFormatting(value, propertyInfo.GetValue(dest, null), propertyInfo.GetValue(compare, null));
				}
				else if (propertyInfo.CanWrite && propertyInfo.GetValue(dest, null).Equals(propertyInfo.GetValue(compare, null)))
				{
					propertyInfo.SetValue(dest, value, null);
				}
			}
		}
	}
}
