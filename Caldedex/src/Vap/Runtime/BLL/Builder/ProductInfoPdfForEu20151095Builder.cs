/*
 * Builds a PDF product information sheet for a compressor from a Word print template. A single-row
 * table fills the header fields. Parts are then appended for each enabled reference application
 * (NK at -10°C, TK at -35°C), in SEPR or COP form, followed by an eco-label part with footnotes
 * and a certification part. Localized strings come from the ResMan of the print arguments,
 * computed figures come through named Values keys, and the version, settings and certificate data
 * come from the host. Build processes the template and writes the PDF into Output, which the
 * builder owns and frees in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caldedex.Vap.Runtime.BLL.Print;
using Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Runtime.Properties;
using System.IO;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Extensions;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.BLL.Enums;

namespace Caldedex.Vap.Runtime.BLL.Builder
{
    public class ProductInfoPdfForEu20151095Builder : IDisposable
    {
        /// <summary>
        /// Source of all printed data: ResMan strings, the Values lookup keyed by name, the SEPR
        /// capacity flags and the article.
        /// </summary>
        readonly PrintArgs _args;
        readonly IVapHost _appHost;
        /// <summary>
        /// Created with the builder and disposed with it, so the PDF written by Build must be read
        /// or copied before Dispose is called.
        /// </summary>
        public MemoryStream Output { get; } = new MemoryStream();

        public ProductInfoPdfForEu20151095Builder(PrintArgs args, IVapHost appHost)
        {
            this._args = args;
            this._appHost = appHost;
        }

        public void Build()
        {
            PrintTemplate template = new PrintTemplate("Templates.Print.SEPR.print-template-SEPR.doc", this._appHost.Settings);
            DataTable tData = new DataTable("main");
            // Twelve columns; the row added next supplies its twelve items in exactly this order,
            // because a DataRow takes an object array by position.
            tData.Columns.AddRange(new DataColumn[] { new DataColumn("Datum"), new DataColumn("Seite"), new DataColumn("Jahr"), new DataColumn("von"), 
                new DataColumn("Verdichter"), new DataColumn("TitelAppendix"), new DataColumn("Kältemittel"), new DataColumn("Motor"),new DataColumn("AenderungenVorbehalten"), 
                new DataColumn("VNr"), new DataColumn("HinweisMontageanleitung"), new DataColumn("Titel") });
            // Datum gets the print date and Jahr the current year. VNr is "VAP " followed by the
            // application version. The refrigerant and engine columns are built as "label: value",
            // so a refrigerant label "Refrigerant" with DisplayAshrae "X" prints "Refrigerant: X".
            tData.Rows.Add(new object[] { _args.Date, _args.ResMan["Vap.Print.Page"], DateTime.Now.Year, _args.ResMan["Vap.Print.of"],
                this._args.Values["CompressorTitle"], this._args.Values["CompressorTitleAppendix"], string.Format("{0}: {1}", _args.ResMan["Vap.General.Refrigerant"], _args.Values["DisplayAshrae"]), 
                    string.Format("{0}: {1}", _args.ResMan["Vap.General.Engine"], _args.Values["MotorTitle"]), _args.ResMan["Vap.Print.SubjectToChange"], "VAP " + this._appHost.Settings.ApplicationVersion,
                    _args.ResMan["Vap.Sepr.Print.HinweisMontageanleitung"], _args.ResMan["Vap.Sepr.Print.Titel"] });
            template.DataSources.Add(new PrintTemplateDatasource(tData, PrintTemplateDatasourceType.Simple));

            // Each application is printed only when its flag is set. The calculation type picks
            // the SEPR part, which has annual figures, or the COP part; any other type string adds
            // nothing for that application. NK is added before TK, which fixes their order in the
            // document.
            if (_args.SeprCapactiyData.SeprApplicationNK)
            {
                switch (_args.SeprCapactiyData.SeprCalculationTypeNK)
                {
                    case "SEPR":
                        // The temperature suffix is literal text appended to the localized
                        // application name.
                        AddSeprApplicationPart(template, SeprApplication.NK, _args.ResMan["Vap.Sepr.ApplicationNK"] + " (to=-10°C)");
                        break;
                    case "COP":
                        AddCopApplicationPart(template, SeprApplication.NK, _args.ResMan["Vap.Sepr.ApplicationNK"] + " (to=-10°C)");
                        break;
                }
            }
            if (_args.SeprCapactiyData.SeprApplicationTK)
            {
                switch (_args.SeprCapactiyData.SeprCalculationTypeTK)
                {
                    case "SEPR":
                        AddSeprApplicationPart(template, SeprApplication.TK, _args.ResMan["Vap.Sepr.ApplicationTK"] + " (to=-35°C)");
                        break;
                    case "COP":
                        AddCopApplicationPart(template, SeprApplication.TK, _args.ResMan["Vap.Sepr.ApplicationTK"] + " (to=-35°C)");
                        break;
                }
            }

            // The eco-label and certification parts are added in every case, after the application
            // parts.
            addEcoLabelPart(template);
            addCertificationPart(template);

            // pdf
            template.Process();
            template.SavePdf(Output);
        }

        /// <summary>
        /// Builds the eco-label part, including the power regulation, suction gas temperature and
        /// subcooling rows. The footnote collection is filled while the row is built. The result of
        /// AddFootnote is printed next to the power regulation value with a closing parenthesis, so
        /// a result of 1 prints as "1)".
        /// </summary>
        void addEcoLabelPart(PrintTemplate content)
        {
            PrintTemplatePart folderTemplate = new PrintTemplatePart("Templates.Print.SEPR.print-part-Logo.doc", false);
            folderTemplate.FieldMergingCallback = new SeprPrintCallback(this._appHost);
            var tFootnotes = new FootnoteTextBlockCollection(this._appHost);

            DataTable tData = new DataTable("data");
            tData.Columns.AddRange(new DataColumn[] { new DataColumn("TitelSonstige"), new DataColumn("TitlePowerRegulation"), new DataColumn("ValuePowerRegulation"), new DataColumn("FN_PowerRegulation"), 
                    new DataColumn("TitleTv1"), new DataColumn("ValueTv1"), new DataColumn("UnitTv1"), new DataColumn("TitleDtc2u"), new DataColumn("ValueDtc2u"), new DataColumn("UnitDtc2u"), 
                    new DataColumn("TitelEcoLabel"), new DataColumn("EcoLabel"), new DataColumn("DescriptionEcoLabel")});
            // Suction gas temperature and subcooling take their value and unit from separate
            // Values keys read through GetValue, unlike the indexer used elsewhere.
            tData.Rows.Add(new object[] { _args.ResMan["Vap.Sepr.Print.TitelSonstiges"], _args.ResMan["Vap.Sepr.PowerRegulation"], _args.ResMan["Vap.Sepr.PowerRegulationFix"], string.Format("{0})", tFootnotes.AddFootnote("Vap.Sepr.Info.PowerRegulation")), 
                _args.ResMan["Vap.General.SuctionGasTemperature"], _args.Values.GetValue("ValueSeprTv1"), _args.Values.GetValue("UnitSeprTv1"), _args.ResMan["Vap.General.Subcooling"], _args.Values.GetValue("ValueSeprtDtc2u"), _args.Values.GetValue("UnitSeprtDtc2u"),
                _args.ResMan["Vap.Sepr.Print.TitelEcoLabel"], Properties.Resources.Sepr_EcoLabel_Image, _args.ResMan["Vap.Sepr.Print.DescriptionEcoLabel"] });

            folderTemplate.DataSources.Add(new PrintTemplateDatasource(tData, PrintTemplateDatasourceType.Simple));
            // Called after the row is built so the note added above is already in tFootnotes; the
            // footnote part is nested inside folderTemplate, not added to content.
            AddFootnotes(folderTemplate, "Templates.Print.print-part-FN.doc", tFootnotes.ToArray());
            content.Parts.Add(folderTemplate);
        }

        /// <summary>
        /// Builds the certification part from the certification types stored for the article and
        /// its refrigerant. The PrintTemplatePart here is created with true, unlike the other
        /// parts.
        /// </summary>
        void addCertificationPart(IPrintTemplate content)
        {
            PrintTemplatePart folderTemplate = new PrintTemplatePart("Templates.Print.SEPR.print-part-Cert.doc", true);
            folderTemplate.FieldMergingCallback = new SeprPrintCallback(this._appHost);

            // When the Ashrae value is absent, an empty string is passed as the refrigerant.
            var tCertificates = _appHost.DboManager.GetCertificationTypesByArticleIDAndRefrigerantAshrae(_args.Article.ID, _args.Values.GetValue<string>("Ashrae", string.Empty));

            DataTable tData = new DataTable("Zertifikate");
            tData.Columns.Add("CertificateImage");
            tData.Columns.Add("Title");
            tData.Columns.Add("Description");

            // A null or empty result skips the heading table, but the Zertifikate list is still
            // attached below with no rows.
            if (tCertificates != null && tCertificates.Length > 0)
            {
                DataTable tDataGeneral = new DataTable("ZertifikateGeneral");
                tDataGeneral.Columns.Add("TitelZertifizierungen");
                tDataGeneral.Columns.Add("TitelHinweise");
                tDataGeneral.Columns.Add("Hinweise");
                tDataGeneral.Rows.Add(new object[] { _args.ResMan["Vap.Certificates.HeaderText"], _args.ResMan["Vap.General.Hints"], _args.ResMan["Vap.Sepr.Information"] });
                folderTemplate.DataSources.Add(new PrintTemplateDatasource(tDataGeneral, PrintTemplateDatasourceType.Simple));

                foreach (var tCertificate in tCertificates)
                {
                    // Only the image file name is stored; title and description are reduced to
                    // plain text by GetPlainText.
                    tData.Rows.Add(new object[] {tCertificate.ImageFilename,
                        StringHelper.GetPlainText(tCertificate.Title),
                        StringHelper.GetPlainText(tCertificate.Description) });
                }
            }
            folderTemplate.DataSources.Add(new PrintTemplateDatasource(tData, PrintTemplateDatasourceType.List));
            content.Parts.Add(folderTemplate);
        }

        /// <summary>
        /// Adds one SEPR block for an application. Value keys are built from the enum name, so for
        /// NK the row reads ValueNKAPF and ValueNKAPC.
        /// </summary>
        private void AddSeprApplicationPart(IPrintTemplate content, SeprApplication app, string title)
        {
            PrintTemplatePart part = new PrintTemplatePart("Templates.Print.SEPR.print-part-SEPR.doc", false);
            part.FieldMergingCallback = new SeprPrintCallback(this._appHost);

            DataTable tData = new DataTable("Data");
            tData.Columns.AddRange(new DataColumn[] { new DataColumn("TitleBezugsanwendung"), new DataColumn("ValueBezugsanwendung"), new DataColumn("TitleAPF"), new DataColumn("ValueAPF"), 
                new DataColumn("TitleAPC"), new DataColumn("ValueAPC"),new DataColumn("ColumnHeader"), 
                new DataColumn("PointA"), new DataColumn("PointB"), new DataColumn("PointC"), new DataColumn("PointD")});
            tData.Rows.Add(new object[] {
                _args.ResMan["Vap.Sepr.Application"],
                title,
                _args.ResMan["Vap.Sepr.AnnualPerformanceFactor"],
                _args.Values[string.Format("Value{0}APF", app)],
                _args.ResMan["Vap.Sepr.AnnualPowerConsumption"],
                _args.Values[string.Format("Value{0}APC", app)],
                _args.ResMan["Vap.Sepr.Print.Posten"],
                "A", "B", "C", "D"});
            part.DataSources.Add(new PrintTemplateDatasource(tData, PrintTemplateDatasourceType.Simple));

            DataTable tValues = new DataTable("Values");
            tValues.Columns.AddRange(new DataColumn[] { new DataColumn("Html:RowHeader"), new DataColumn("Html:Value1"), new DataColumn("Html:Value2"),
                new DataColumn("Html:Value3"), new DataColumn("Html:Value4"), new DataColumn("Html:Value5"),});
            // There are four rating rows, i = 0 to 3, and each takes a row head and five point
            // values. For TK and i = 2, the keys are TableRatingPointRowHeadTK2 and
            // TableRatingPointRowValueTK2Point0 through TableRatingPointRowValueTK2Point4.
            for (int i = 0; i < 4; i++)
            {
                tValues.Rows.Add(new object[] { _args.Values[string.Format("TableRatingPointRowHead{0}{1}", app, i)]
                    ,_args.Values[string.Format("TableRatingPointRowValue{0}{1}Point0", app, i)]
                    ,_args.Values[string.Format("TableRatingPointRowValue{0}{1}Point1", app, i)]
                    ,_args.Values[string.Format("TableRatingPointRowValue{0}{1}Point2", app, i)]
                    ,_args.Values[string.Format("TableRatingPointRowValue{0}{1}Point3", app, i)]
                    ,_args.Values[string.Format("TableRatingPointRowValue{0}{1}Point4", app, i)]
                });
            }
            part.DataSources.Add(new PrintTemplateDatasource(tValues, PrintTemplateDatasourceType.List));

            content.Parts.Add(part);
        }

        /// <summary>
        /// Same layout as the SEPR block but with one COP value (ValueNKCOP for NK) and the point
        /// letters A and B.
        /// </summary>
        private void AddCopApplicationPart(IPrintTemplate content, SeprApplication app, string title)
        {
            PrintTemplatePart part = new PrintTemplatePart("Templates.Print.SEPR.print-part-COP.doc", false);
            part.FieldMergingCallback = new SeprPrintCallback(this._appHost);

            DataTable tData = new DataTable("Data");
            tData.Columns.AddRange(new DataColumn[] { new DataColumn("TitleBezugsanwendung"), new DataColumn("ValueBezugsanwendung"), new DataColumn("TitleCOP"), new DataColumn("ValueCOP"),
                new DataColumn("ColumnHeader"), new DataColumn("PointA"), new DataColumn("PointB")});
            tData.Rows.Add(new object[] {
                _args.ResMan["Vap.Sepr.Application"],
                title,
                _args.ResMan["Vap.Sepr.PerformanceFactor"],
                _args.Values[string.Format("Value{0}COP", app)],
                _args.ResMan["Vap.Sepr.Print.Posten"],
                "A", "B"});
            part.DataSources.Add(new PrintTemplateDatasource(tData, PrintTemplateDatasourceType.Simple));

            DataTable tValues = new DataTable("Values");
            tValues.Columns.AddRange(new DataColumn[] { new DataColumn("Html:RowHeader"), new DataColumn("Html:Value1"), new DataColumn("Html:Value2"),
                new DataColumn("Html:Value3")});
            // Four rating rows again, each with a row head and three point values, Point0 to
            // Point2.
            for (int i = 0; i < 4; i++)
            {
                tValues.Rows.Add(new object[] { _args.Values[string.Format("TableRatingPointRowHead{0}{1}", app, i)]
                    ,_args.Values[string.Format("TableRatingPointRowValue{0}{1}Point0", app, i)]
                    ,_args.Values[string.Format("TableRatingPointRowValue{0}{1}Point1", app, i)]
                    ,_args.Values[string.Format("TableRatingPointRowValue{0}{1}Point2", app, i)]
                });
            }
            part.DataSources.Add(new PrintTemplateDatasource(tValues, PrintTemplateDatasourceType.List));

            content.Parts.Add(part);
        }

        /// <summary>
        /// Does nothing for null or empty blocks, so no empty notes section is added.
        /// </summary>
        public void AddFootnotes(PrintTemplatePart template, string templateFile, FootnoteTextBlock[] blocks)
        {
            if (blocks == null || blocks.Length == 0) return;

            // Otherwise a nested part is built from templateFile and added to template. It holds a
            // one-row TD table with the notes heading and a Values list with one row per block, in
            // array order.
            PrintTemplatePart footNotes = new PrintTemplatePart(templateFile, false);

            DataTable tNotes = new DataTable("TD");
            tNotes.Columns.Add("Bemerkungen");
            tNotes.Rows.Add(new object[] { _args.ResMan["Vap.Print.Notes"] });
            footNotes.DataSources.Add(new PrintTemplateDatasource(tNotes, PrintTemplateDatasourceType.Simple));

            DataTable tData = new DataTable("Values");
            tData.Columns.Add("Index");
            tData.Columns.Add("Html:Value");
            foreach (FootnoteTextBlock textBlock in blocks)
            {
                // Each row holds the block index and its text reduced to plain text.
                tData.Rows.Add(new object[] { textBlock.Index, StringExtension.GetPlainText(textBlock.Text) });
            }
            footNotes.DataSources.Add(new PrintTemplateDatasource(tData, PrintTemplateDatasourceType.List));

            template.Parts.Add(footNotes);
        }

        /// <summary>
        /// Disposes only Output, the one resource this builder creates and keeps.
        /// </summary>
        public void Dispose()
        {
            this.Output.Dispose();
        }
    }
    }
