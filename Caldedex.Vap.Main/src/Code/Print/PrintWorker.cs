/*
 * Builds an article datasheet PDF from Word templates and opens it on a background thread while a
 * modal progress dialog is shown. PrintArticleAsync starts a BackgroundWorker whose DoWork
 * handler, doPrinting, sets the thread's cultures from the user language and calls PrintArticle
 * with the given PrintArgs. PrintArticle picks the main template by article kind, fills a one-row
 * cover table shared with the cover template, adds parts and tables for each selected PrintOptions
 * flag and saves the merged PDF in the temp folder. Its path goes to Process.Start, and any
 * exception reaches the completion handler, which shows it in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Main.Forms.Helper;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.BLL.Print;
using Zeta.EnterpriseLibrary.Common.IO;

namespace Caldedex.Vap.Main.Code.Print
{
    /// <summary>
    /// Has no fields; each call to PrintArticleAsync creates its own worker and progress dialog.
    /// </summary>
    public class PrintWorker : IDisposable
    {
        public void PrintArticleAsync(Window parent, PrintArgs args)
        {
            // The worker does not support cancellation, so once started the print runs until it
            // finishes or throws.
            BackgroundWorker worker = new BackgroundWorker { WorkerSupportsCancellation = false };

            worker.DoWork += doPrinting;

            // The dialog is given the worker and is disposed only after ShowDialog returns, which
            // happens after the completion handler has closed it.
            using (ProgressDialog pd = new ProgressDialog(parent, Host.Current.ResMan["Vap.General.PleaseWait"],
                                                   Host.Current.ResMan["Vap.Print.PrintWaitMsg"], worker))
            {
                // This handler is attached before RunWorkerAsync so the completion cannot be
                // missed. BackgroundWorker raises RunWorkerCompleted through the starting thread's
                // synchronization context, here the WPF dispatcher, so the dialog is closed on the
                // UI thread and the modal ShowDialog below ends. An exception thrown in doPrinting
                // or PrintArticle arrives as d.Error, and its message is shown under the dialog's
                // title.
                worker.RunWorkerCompleted += (a, d) => { pd.Close(); if (d.Error != null) MessageBox.Show(d.Error.Message, pd.Title, MessageBoxButton.OK, MessageBoxImage.Error); };
                worker.RunWorkerAsync(args);
                // This call blocks in a modal loop until the completion handler closes the dialog,
                // so PrintArticleAsync returns only after printing has finished or failed.
                pd.ShowDialog();
            }

        }

        public void PrintSearchResultAsync(Window parent)
        {
        }

        public void Dispose()
        {
        }

        private void doPrinting(object sender, DoWorkEventArgs e)
        {
            // Both cultures of the worker thread are set from the user language before any
            // resource text or number is formatted. CreateSpecificCulture turns a neutral name
            // such as "de" into a specific culture such as de-DE, which number and date formatting
            // need.
            System.Threading.Thread.CurrentThread.CurrentUICulture
                     = new CultureInfo(Host.Current.Settings.UserLanguage);
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(Host.Current.Settings.UserLanguage);

            // With the group separator cleared, numbers print without thousands grouping: in
            // de-DE, 12345.6 becomes "12345,6" instead of "12.345,6". The cultures were just
            // created, so they are not read-only and can be changed.
            System.Threading.Thread.CurrentThread.CurrentUICulture.NumberFormat.NumberGroupSeparator = "";
            System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator = "";

            // The PDF path returned by PrintArticle goes straight to Process.Start; an exception
            // from either call propagates to RunWorkerCompleted as its Error.
            Process.Start(PrintArticle((PrintArgs)e.Argument));
        }

        /// <summary>
        /// Merges the chosen sections of the datasheet into the template of the article's kind and
        /// saves the PDF in the temp folder; returns its path.
        /// </summary>
        public string PrintArticle(PrintArgs args)
        {
            // The cover template is always loaded, but it is processed only when args.CoverLetter
            // is set.
            PrintTemplate printCoverTemplate = new PrintTemplate("Templates.Print.print-cover.doc", Host.Current.Settings);
            PrintTemplate printTemplate;

            // F-articles get their own main template; every other article uses the standard one.
            if (args.Article.IsFArticle)
                printTemplate = new PrintTemplate("Templates.Print.print-template-F.doc", Host.Current.Settings);
            else
                printTemplate = new PrintTemplate("Templates.Print.print-template.doc", Host.Current.Settings);

            // The main template is stored on args before the helpers below run, so the helpers
            // that receive only args can reach it through args.
            args.Template = printTemplate;

            // This one-row table holds the cover and header fields. The values in Rows.Add are
            // positional: each must stay at the same index as its column, and there are 18 of
            // each. Inserting or reordering a column needs the matching change in the row below.
            DataTable dtCoverData = new DataTable("MAIN");
            dtCoverData.Columns.AddRange(new DataColumn[] {
                                                              new DataColumn("Von"),
                                                              new DataColumn("Absenderadresse"),
                                                              new DataColumn("An"),
                                                              new DataColumn("Empfängeradresse"),
                                                              new DataColumn("AbsenderadresseShort"),
                                                              new DataColumn("BetreffTitle"),
                                                              new DataColumn("Betreff"),
                                                              new DataColumn("Text"),
                                                              new DataColumn("Datum"),
                                                              new DataColumn("Seite"),
                                                              new DataColumn("von"),
                                                              new DataColumn("Verdichter"),
                                                              new DataColumn("Kältemittel"),
                                                              new DataColumn("Motor"),
                                                              new DataColumn("AenderungenVorbehalten"),
                                                              new DataColumn("VNr"),
                                                              new DataColumn("Kurzzeichen"),
                                                              new DataColumn("Durchwahl"),
                                                          });

            // Some cells are composed here. For example, the Kältemittel cell is the refrigerant
            // resource text plus ": " plus the DisplayAshrae value, and AbsenderadresseShort is
            // the return address passed through GetSingleLine.
            dtCoverData.Rows.Add(new object[]{
                                                  args.ResMan["Vap.Print.From"],
                                                  args.ReturnAddress,
                                                  args.ResMan["Vap.Print.To"],
                                                  args.ReceiverAddress,
                                                  StringHelper.GetSingleLine(args.ReturnAddress),
                                                  args.ResMan["Vap.Print.Subject"],
                                                  args.Subject,
                                                  args.CoverLetterText,
                                                  args.Date,
                                                  args.ResMan["Vap.Print.Page"],
                                                  args.ResMan["Vap.Print.of"],
                                                  args.Values["CompressorTitle"],
                                                  args.ResMan["Vap.General.Refrigerant"] + ": " + args.Values["DisplayAshrae"],
                                                  args.ResMan["Vap.General.Engine"] + ": " + ApplicationHelper.ReplaceGreekChars(args.Article.Description2),
                                                  args.ResMan["Vap.Print.SubjectToChange"],
                                                  "VAP " + Host.Current.Settings.ApplicationVersion,
                                                  args.ShortSign,
                                                  args.DirectDial
                                              });

            // The same table goes to both templates, so its fields merge whether the main template
            // is printed alone or inside the cover template.
            printTemplate.DataSources.Add(new PrintTemplateDatasource(dtCoverData, PrintTemplateDatasourceType.Simple));
            printCoverTemplate.DataSources.Add(new PrintTemplateDatasource(dtCoverData, PrintTemplateDatasourceType.Simple));

            // For CO2T articles, a generic HTML part carrying the CO2 note resource text is added
            // before any optional part. The second constructor argument tells whether the main
            // template already holds parts.
            if (args.Article.IsCO2TArticle)
            {
                PrintTemplatePart operatingLimitsHtml = new PrintTemplatePart("Templates.Print.print-part-generic-html.doc", printTemplate.Parts.Count > 0)
                {
                    FieldMergingCallback = new Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback.ArticlePrintCallback(Host.Current, args.OperationLimitImage)
                };

                DataTable dtoperatingLimitsHtml = new DataTable("Data");
                dtoperatingLimitsHtml.Columns.Add("Html:Content");
                dtoperatingLimitsHtml.Rows.Add(new object[] {
                    args.ResMan["Vap.Start.Note.Co2"]
                });
                operatingLimitsHtml.DataSources.Add(new PrintTemplateDatasource(dtoperatingLimitsHtml, PrintTemplateDatasourceType.Simple));
                printTemplate.Parts.Add(operatingLimitsHtml);
            }

            // The certification, operating-limit and legend tables are attached to pdPart, so they
            // appear only when PerformanceData is selected.
            if ((args.SelectedOptions & PrintOptions.PerformanceData) == PrintOptions.PerformanceData)
            {
                // The part is chosen by the first matching flag in this order, so a compressor
                // flagged both duplex and open gets the duplex part. The transcritical part needs
                // both IsTranscriticalCompressor and IsTranscriticalCalculation, so a
                // transcritical compressor without that calculation falls through to the later
                // checks. The mobile template is used only when none of the compressor flags
                // match.
                PrintTemplatePart pdPart;

                if (args.Values.GetValue<bool>("IsDuplexCompressor", false))
                {
                    pdPart = PrintHelper.AddPerformanceDataPartDuplex("Templates.Print.print-part-PD-Duplex.doc", args);
                    // Each branch sets the same kind of callback, built from the host and the
                    // operating limits image. The certification, limit and legend tables below
                    // merge into whichever part was chosen.
                    pdPart.FieldMergingCallback = new Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback.ArticlePrintCallback(Host.Current, args.OperationLimitImage);
                }
                else if (args.Values.GetValue<bool>("IsOpenCompressor", false))
                {
                    pdPart = PrintHelper.AddPerformanceDataPartOpen("Templates.Print.print-part-PD-F.doc", args);
                    pdPart.FieldMergingCallback = new Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback.ArticlePrintCallback(Host.Current, args.OperationLimitImage);
                }
                else if (args.Values.GetValue<bool>("IsTranscriticalCompressor", false) && args.Values.GetValue<bool>("IsTranscriticalCalculation", false))
                {
                    pdPart = PrintHelper.AddPerformanceDataPartTranscritical("Templates.Print.print-part-PD-CO2-T.doc", args);
                    pdPart.FieldMergingCallback = new Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback.ArticlePrintCallback(Host.Current, args.OperationLimitImage);
                }
                else if (args.Values.GetValue<bool>("IsTwoStageCompressor", false))
                {
                    pdPart = PrintHelper.AddPerformanceDataPartHGZ("Templates.Print.print-part-PD-HGZ.doc", args);
                    pdPart.FieldMergingCallback = new Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback.ArticlePrintCallback(Host.Current, args.OperationLimitImage);
                }
                else if (args.Values.GetValue<bool>("IsShAggregat", false))
                {
                    pdPart = PrintHelper.AddPerformanceDataPartShL("Templates.Print.print-part-PD-SHG-L.doc", args);
                    pdPart.FieldMergingCallback = new Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback.ArticlePrintCallback(Host.Current, args.OperationLimitImage);
                }
                else if (Host.Current.Settings.IsMobileVersion)
                {
                    pdPart = PrintHelper.AddPerformanceDataPartRailway("Templates.Print.print-part-PD-HH-Mobil.doc", args);
                    pdPart.FieldMergingCallback = new Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback.ArticlePrintCallback(Host.Current, args.OperationLimitImage);
                }
                else
                {
                    pdPart = PrintHelper.AddPerformanceDataPart("Templates.Print.print-part-PD-HH.doc", args, true);
                    pdPart.FieldMergingCallback = new Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback.ArticlePrintCallback(Host.Current, args.OperationLimitImage);
                }

                // zertifizierung und technische betriebsgrenzen
                {

                    // Certifications depend on both the article and the refrigerant; a missing
                    // "Ashrae" value is looked up as an empty string.
                    CertificationType[] currentCertificationTypes = Host.Current.DboManager.GetCertificationTypesByArticleIDAndRefrigerantAshrae(args.Article.ID, args.Values.GetValue<string>("Ashrae", string.Empty));

                    // certifications
                    DataTable dtCertifications = new DataTable("Zertifikate");
                    dtCertifications.Columns.Add("Image");
                    dtCertifications.Columns.Add("Title");
                    dtCertifications.Columns.Add("Description");

                    // certification
                    if (currentCertificationTypes != null && currentCertificationTypes.Length > 0)
                    {
                        foreach (CertificationType cert in currentCertificationTypes)
                        {
                            // The Image cell holds a full path, joined from the certification
                            // images folder and the file name stored on the certification type.
                            dtCertifications.Rows.Add(new object[] { 
                                                                    PathHelper.Combine(Host.Current.Settings.CertificationImagesPath, cert.ImageFilename),
                                                                    cert.Title, 
                                                                    cert.Description 
                                                                });
                        }
                    }

                    // The table is added even when no certification was found, so the part always
                    // has this list source, possibly with zero rows.
                    pdPart.DataSources.Add(new PrintTemplateDatasource(dtCertifications, PrintTemplateDatasourceType.List));

                    // Operating Limits
                    DataTable dtOperatingLimits = new DataTable("OperatingLimits");
                    dtOperatingLimits.Columns.Add("OperationLimits");
                    dtOperatingLimits.Columns.Add("OperatingLimitsInfoText");
                    // No value: ArticlePrintCallback inserts the operating limits image it holds.
                    dtOperatingLimits.Columns.Add("OperationLimitsImage");

                    // The info text is the plain text of InformationText1 when the capacity data
                    // has that resource; otherwise GetPlainText is given an empty string.
                    dtOperatingLimits.Rows.Add(new object[] { 
                                                                args.ResMan["Vap.Product.OperatingLimits"],
                                                                StringHelper.GetPlainText(args.CapactiyData.HasInformationText1TextResource ?
                                                                    args.CapactiyData.InformationText1TextResource.Text : string.Empty),
                                                                null
                                                            });

                    pdPart.DataSources.Add(new PrintTemplateDatasource(dtOperatingLimits, PrintTemplateDatasourceType.Simple));

                    {
                        // Operating Limits - Legends
                        DataTable dtOperatingLimitLegends = new DataTable("Legends");
                        dtOperatingLimitLegends.Columns.Add("OperationLimitLegendText");
                        dtOperatingLimitLegends.Columns.Add("OperationLimitLegendSymbol");

                        // Each legend row is added only when its text ID is positive, and each of
                        // the three slots has its own fixed symbol image. Asterisks at either end
                        // of the text are trimmed, so "**Limit*" becomes "Limit"; inner asterisks
                        // stay.
                        if (args.CapactiyData.LegendTextID1 > 0)
                        {
                            dtOperatingLimitLegends.Rows.Add(new object[] { 
                                                                            args.CapactiyData.LegendText1.Text.Trim("*".ToCharArray()),
                                                                            PathHelper.Combine(Host.Current.Settings.ImagePath,  "CapacityDataApplicationLimitLegendSymbolLimit1.png")
                                                                        });
                        }

                        if (args.CapactiyData.LegendTextID2 > 0)
                        {
                            dtOperatingLimitLegends.Rows.Add(new object[] { 
                                                                            args.CapactiyData.LegendText2.Text.Trim("*".ToCharArray()),
                                                                            PathHelper.Combine(Host.Current.Settings.ImagePath, "CapacityDataApplicationLimitLegendSymbolLimit2.png")
                                                                        });
                        }

                        if (args.CapactiyData.LegendTextID3 > 0)
                        {
                            dtOperatingLimitLegends.Rows.Add(new object[] { 
                                                                            args.CapactiyData.LegendText3.Text.Trim("*".ToCharArray()),
                                                                            PathHelper.Combine(Host.Current.Settings.ImagePath, "CapacityDataApplicationLimitLegendSymbolLimit3.png")
                                                                        });
                        }

                        // Like the certifications, the legend list is added even when it has no
                        // rows.
                        pdPart.DataSources.Add(new PrintTemplateDatasource(dtOperatingLimitLegends, PrintTemplateDatasourceType.List));

                    }
                }
            }

            // technische daten
            if ((args.SelectedOptions & PrintOptions.TechnicalData) == PrintOptions.TechnicalData)
            {
                // The technical data helper receives the main template itself, not args, together
                // with the article and the resource manager.
                PrintHelper.AddTechnicalDataPart(printTemplate, "Templates.Print.print-part-TD.doc", args.Article, args.ResMan);
            }

            if ((args.SelectedOptions & PrintOptions.TablePerformanceData) == PrintOptions.TablePerformanceData)
            {
                // Only IsTranscriticalCompressor is tested here, not IsTranscriticalCalculation as
                // for the performance-data part. Open compressors use the same template file as
                // the default table, but through a different helper.
                if (args.Values.GetValue<bool>("IsTranscriticalCompressor", false))
                {
                    PrintHelper.AddPerformanceDataTableT("Templates.Print.print-part-TPDT.doc", args);
                }
                else if (args.Values.GetValue<bool>("IsOpenCompressor", false))
                {
                    PrintHelper.AddPerformanceDataTableF("Templates.Print.print-part-TPD.doc", args);
                }
                else
                {
                    PrintHelper.AddPerformanceDataTable("Templates.Print.print-part-TPD.doc", args);
                }

            }

            if ((args.SelectedOptions & PrintOptions.ScopeOfSupplyAndAccessories) == PrintOptions.ScopeOfSupplyAndAccessories)
            {
                PrintHelper.AddScopeOfSupplyAndAccessoriesPart(printTemplate, "Templates.Print.print-part-SSA.doc", args.Article, args.ResMan);
            }

            if ((args.SelectedOptions & PrintOptions.DimensionsAndConnections) == PrintOptions.DimensionsAndConnections)
            {
                PrintHelper.AddDimensionsAndConnectionsPart(printTemplate, "Templates.Print.print-part-DC.doc", args.Article, args.ResMan, args.OperationLimitImage);
            }

            // ProductImage
            if ((args.SelectedOptions & PrintOptions.ProductImage) == PrintOptions.ProductImage)
            {
                // When selected, the product photo part is added last to the main template's
                // parts. Its table holds the caption and the article's large web image file name,
                // and the callback receives the operating limits image as the other parts'
                // callbacks do.
                PrintTemplatePart productPhotoPart = new PrintTemplatePart("Templates.Print.print-part-PP.doc", printTemplate.Parts.Count > 0)
                {
                    FieldMergingCallback = new Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback.ArticlePrintCallback(Host.Current, args.OperationLimitImage)
                };

                DataTable dtProductPhoto = new DataTable("Data");
                dtProductPhoto.Columns.Add("ProductPhoto");
                dtProductPhoto.Columns.Add("ProductPhotoFile");

                dtProductPhoto.Rows.Add(new object[] { args.ResMan["Vap.Product.Photo"], args.Article.WebImageLargeFilename });
                productPhotoPart.DataSources.Add(new PrintTemplateDatasource(dtProductPhoto, PrintTemplateDatasourceType.Simple));
                printTemplate.Parts.Add(productPhotoPart);
            }

            // create file
            string fileName = string.Format("{0:yyyyMMdd}_{1}_{2}.pdf", DateTime.Now.Date, args.Values["CompressorTitle"], args.Values["Ashrae"]);

            fileName = fileName.Replace("/", "-");
            fileName = fileName.Replace(" ", "_");

            // SafeGetWritableFilePath is given the temp folder and this name, and its result is
            // the path that is written and returned.
            string tempFile = Caldedex.Vap.Runtime.BLL.Helper.FileHelper.SafeGetWritableFilePath(Path.GetTempPath(), fileName);

            // With a cover letter, the whole main template becomes a part of the cover template,
            // so one Process and one SavePdf produce a single PDF holding both. All parts must be
            // added before Process is called.
            if (args.CoverLetter)
            {
                printCoverTemplate.Parts.Add(printTemplate);
                printCoverTemplate.Process();

                printCoverTemplate.SavePdf(tempFile);

                // In a development environment, the merged Word document is also written as .doc
                // and .docx to fixed paths on C:, after the PDF has been saved.
                if (ApplicationHelper.IsDevelopmentEnvironment)
                {
                    printCoverTemplate.WordDoc.Save(@"C:\vap_debug_print.doc");
                    printCoverTemplate.WordDoc.Save(@"C:\vap_debug_print.docx");
                }
            }
            else
            {
                // Without a cover letter, only the main template is processed, and the cover
                // template with its copy of the cover table goes unused.
                printTemplate.Process();

                printTemplate.SavePdf(tempFile);

                if (ApplicationHelper.IsDevelopmentEnvironment)
                {
                    printTemplate.WordDoc.Save(@"C:\vap_debug_print.doc");
                    printTemplate.WordDoc.Save(@"C:\vap_debug_print.docx");
                }
            }

            // The caller gets the path of the saved PDF; nothing in this method deletes the file
            // afterwards.
            return tempFile;
        }
    }
}
