/*
 * Contract for a print template built on an Aspose.Words Document. It exposes parts, data sources,
 * a mail-merge field callback, processing, and saving to streams as PDF or Word.
 */
using System.IO;
using Aspose.Words;
using Aspose.Words.MailMerging;

namespace Caldedex.Vap.Runtime.BLL.Print
{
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

        bool PageBreak { get; }
    }
}
