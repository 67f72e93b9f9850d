/*
 * Contract for an Aspose.Words print template. It exposes the document, parts, data sources and
 * merge callback, and operations to process the template, change its font and save it as PDF or
 * DOC.
 */
using System.IO;

using Aspose.Words;
using Aspose.Words.Reporting;

namespace Caldedex.Vap.Runtime.Print {

    public interface IPrintTemplate
    {
        void Process();
        void SavePdf(Stream output);
        void SaveDoc(Stream output);
        void ChangeFont(string name);

        Document WordDoc { get; }
        IFieldMergingCallback FieldMergingCallback { get; set; }
        PrintTemplatePartCollection Parts { get; }
        PrintTemplateDatasourceCollection DataSources { get; }
    }
}
