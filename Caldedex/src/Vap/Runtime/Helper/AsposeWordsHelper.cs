using System;
using Aspose.Words;
using Aspose.Words.Drawing;

namespace Caldedex.Vap.Runtime.Helper {
    /// <summary>
    /// Helpers to merge Aspose.Words documents while keeping the destination's first-section page
    /// setup.
    /// </summary>
    public static class AsposeWordsHelper {
        /// <summary>
        /// append a Document object at the end of the current Document object
        /// </summary>
        /// <param name="destinationDocument"></param>
        /// <param name="sourceDocument"></param>
        public static void AppendContent(Document destinationDocument, Document sourceDocument) {
            // Merges each imported source section's body into the destination's current last
            // section, so no new sections are created.
            foreach (Section sourceSection in sourceDocument.Sections) {
                // KeepSourceFormatting keeps the source's styles instead of mapping them to the
                // destination's styles.
                Section s = (Section)destinationDocument.ImportNode(sourceSection, true, ImportFormatMode.KeepSourceFormatting);
                SetPageSetup(destinationDocument.FirstSection.PageSetup, s.PageSetup);
                destinationDocument.LastSection.AppendContent(s);
            }
        }

        /// <summary>
        /// Lappend a Document object at the end of the current Document object
        /// </summary>
        /// <param name="destinationDocument"></param>
        /// <param name="sourceDocument"></param>
        public static void AppendDocument(Document destinationDocument, Document sourceDocument) {
            // Adds each source section as its own section, sized like the destination's first
            // section.
            foreach (Section sourceSection in sourceDocument.Sections) {
                Section s = (Section)destinationDocument.ImportNode(sourceSection, true, ImportFormatMode.KeepSourceFormatting);
                SetPageSetup(destinationDocument.FirstSection.PageSetup, s.PageSetup);
                // This is set after SetPageSetup because the copy would otherwise overwrite
                // SectionStart with the destination's value.
                s.PageSetup.SectionStart = SectionStart.NewPage;
                destinationDocument.Sections.Add(s);
            }
        }

        /// <summary>
        /// Using 'destination' to set all the compatible properties using
        /// 'source'. so if 'destination' has a property named 'X' with
        /// public get/set then it will try to get a very similar property
        /// of 'source' and set the value in 'destination'.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        public static void SetPageSetup(PageSetup source, PageSetup destination) {
            // The first argument supplies the values. Every writable property whose source
            // counterpart is readable and has the same type is copied, and null values are
            // skipped.
            foreach (System.Reflection.PropertyInfo p in destination.GetType().GetProperties()) {
                if (p.CanWrite) {
                    System.Reflection.PropertyInfo srcinfo = source.GetType().GetProperty(p.Name);
                    if (srcinfo != null && srcinfo.PropertyType.Equals(p.PropertyType) && srcinfo.CanRead) {
                        object o = srcinfo.GetValue(source, null);
                        if (null != o) {
                            p.SetValue(destination, Convert.ChangeType(o, srcinfo.PropertyType), null);
                        }
                    }
                }
            }
        }
    }
}
