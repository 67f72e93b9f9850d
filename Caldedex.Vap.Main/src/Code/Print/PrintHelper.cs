/*
 * Builds the data behind printed product sheets. Each public method creates a PrintTemplatePart
 * from a template file and fills one or more DataTables from an Article, a StringResources lookup
 * or the PrintArgs value bag. It wraps each table as a Simple data source (one row here) or a List
 * data source (repeated rows), then appends the part to a template. The three article parts number
 * their footnotes and pass them to AddFootnotes, which nests a notes part inside the part just
 * built. The performance-data variants reuse the header part from AddPerformanceDataPart and add a
 * second table before appending it; the table methods fill a grid with one row per condensing or
 * gas-cooler temperature and one header column per evaporating temperature.
 */
using System;
using System.Collections.Generic;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Runtime.DAL.Objects.TechnicalData;
using Caldedex.Vap.Calculation;
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.ListItems;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.BLL.Print;
using Caldedex.Vap.Runtime.BLL.Print.FieldMerginCallback;
using System.Drawing;
using Zeta.EnterpriseLibrary.Common;
using System.Data;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Main.Code.Print {
    /// <summary>
    /// Holds no fields, only the computed displayUserTemperatureUnit property. Each method works on
    /// its arguments and AppHost.Host.Current, so calls are independent. The order of calls sets
    /// the order of parts, because each method appends its part to the end of the template's Parts.
    /// </summary>
    public static class PrintHelper {
        /// <summary>
        /// Adds one part with a caption table and a list of the article's technical data values
        /// (row head plus value and unit), followed by a nested notes part when any value carries a
        /// footnote.
        /// </summary>
        public static void AddTechnicalDataPart(PrintTemplate template, string templateFile, Article product, StringResources resMan) {
            #region Creates the Docuemnt and clones it from a source docx file then set the localized values
            // This list is local to the part, so footnote numbers restart at 1 in every part built
            // by this class. AddFootnotes prints what the list holds once the loop below has
            // filled it.
            List<FootnoteTextBlock> footnotes = new List<FootnoteTextBlock>();
            // The second argument is true whenever the template already holds parts, so only a
            // part that becomes the template's first one gets false. The callback gets no image
            // here, unlike the one in AddDimensionsAndConnectionsPart.
            var templatePart = new PrintTemplatePart(templateFile, template.Parts.Count > 0) {
                FieldMergingCallback = new ArticlePrintCallback(AppHost.Host.Current, null)
            };


            // The column names are handed on unchanged with the table. Renaming a column here or
            // below changes the names the template part receives.
            var temp = new DataTable("TD");
            /*Table headers*/
            temp.Columns.Add("TechnicalData");

            // A single row holds the localized caption looked up by its resource key.
            temp.Rows.Add(resMan["Vap.Product.TechnicalData"]);



            // The caption table goes in first, before the values list, so the data sources keep
            // the order header, list.
            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp,
                    PrintTemplateDatasourceType.Simple));

            // The "Values" table gets one row per technical data value, in the order the database
            // call returns them.
            var lines = new DataTable("Values");

            // The row head can carry the <sup> footnote marker built below. It is therefore the
            // column whose name has the "Html:" prefix, while the value column only ever gets
            // plain text.
            lines.Columns.Add("Html:RowHead");
            lines.Columns.Add("RowValue");

            // The values are loaded by the article's ID. When the call returns null the loop is
            // skipped, and the empty table is still added as a list source.
            var values = AppHost.Host.Current.DboManager.GetTechnicalDataValuesByArticleID(product.ID);

            if (values != null)
            {
                // The next free footnote number is one past the count of footnotes already in the
                // list. The list is empty at this point, so numbering starts at 1.
                var index = (footnotes.Count + 1);
                foreach (var technicalDataValue in values)
                {
                    // The value -1 means "no marker" and selects the plain row below. It is also
                    // kept when FootnoteID is zero or negative.
                    int secondIndex = -1;
                    //reset Items!
                    if(technicalDataValue.FootnoteID > 0)
                    {
                        // Contains and the inner loop both compare with Equals. A footnote already
                        // numbered in this part therefore reuses its number instead of getting a
                        // new one.
                        if(footnotes.Contains(technicalDataValue.Footnote))
                        {
                            // This linear search recovers the Index stored on the matching entry.
                            // The first match wins, which is the only one, because equal footnotes
                            // are never added twice.
                            foreach (var f in footnotes)
                            {
                                if (f.Equals(technicalDataValue.Footnote))
                                {
                                    secondIndex = f.Index;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // For a new footnote, Index is written onto the footnote object itself
                            // before it is stored. AddFootnotes later prints that same Index, so
                            // the number in the row and the number in the notes agree.
                            var footnote = technicalDataValue.Footnote;
                            footnote.Index = index;
                            footnotes.Add(footnote);
                            secondIndex = index;
                            // Example: rows with footnotes A, B, A get markers 1, 2, 1. The list
                            // then holds A with Index 1 and B with Index 2, and index ends at 3.
                            index++;
                        }

                    }

                    // This is positive only when a footnote was found or newly numbered above. The
                    // smallest possible number is 1.
                    if(secondIndex > 0)
                    {
                        // The row head becomes, for example, "Title <sup>2)</sup>". Value and unit
                        // are joined by a space after Greek characters are replaced in both, and
                        // Trim drops that space when the unit is empty, so "12 " becomes "12".
                        lines.Rows.Add(
                            string.Format("{0} <sup>{1})</sup>", technicalDataValue.TechnicalDataDescription.Title, secondIndex),
                            string.Format("{0} {1}", ApplicationHelper.ReplaceGreekChars(technicalDataValue.Value),
                                          ApplicationHelper.ReplaceGreekChars(technicalDataValue.TechnicalDataDescription.Unit)).Trim());
                    }else
                    {
                        // This is the same row without a marker. The title is passed as is,
                        // without Greek-character replacement, here and in the marked row.
                        lines.Rows.Add(
                            technicalDataValue.TechnicalDataDescription.Title,
                            string.Format("{0} {1}", ApplicationHelper.ReplaceGreekChars(technicalDataValue.Value),
                                          ApplicationHelper.ReplaceGreekChars(technicalDataValue.TechnicalDataDescription.Unit)).Trim());
                    }
                }
            }

            // The list source is added even when it has no rows. The footnote list is complete
            // only after the loop, which is why AddFootnotes runs after this line and not before.
            templatePart.DataSources.Add(new PrintTemplateDatasource(lines, PrintTemplateDatasourceType.List));
            
            /* Print footnotes */
            AddFootnotes(templatePart, "Templates.Print.print-part-FN.doc", resMan, footnotes);

            // The part is appended last, after its notes sub-part has been attached, so it enters
            // the template already complete.
            template.Parts.Add(templatePart);

            #endregion
        }

        /// <summary>
        /// Adds one part with two captions and two lists, scope of supply and accessories, both fed
        /// from the article. It then adds one notes part that covers the footnotes of both lists.
        /// </summary>
        public static void AddScopeOfSupplyAndAccessoriesPart(PrintTemplate template, string templateFile, Article product, StringResources resMan) {
            #region Creates the Docuemnt and clones it from a source docx file then set the localized values
            // A single footnote list serves both loops, so footnote numbers run on from the
            // scope-of-supply list into the accessories list.
            List<FootnoteTextBlock> footnotes = new List<FootnoteTextBlock>();
            var templatePart = new PrintTemplatePart(templateFile, template.Parts.Count > 0) {
                FieldMergingCallback = new ArticlePrintCallback(AppHost.Host.Current, null)
            };


            // This header table holds two captions side by side in one row.
            var temp = new DataTable("Data");
            /*Table headers*/
            temp.Columns.Add("Lieferumfang");
            // Each column receives, by position, the matching argument of Rows.Add two lines
            // below, so the column order and the argument order must stay the same.
            temp.Columns.Add("Zubehör");

            // The first cell gets the scope-of-supply caption and the second gets the accessory
            // caption.
            temp.Rows.Add(resMan["Vap.General.ScopeOfSupply"], resMan["Vap.General.Accessory"]);
            // The header source is added first. The two list sources follow in scope-of-supply,
            // then accessories order.
            templatePart.DataSources.Add(new PrintTemplateDatasource(temp, PrintTemplateDatasourceType.Simple));


            // This table has one row per shipment volume entry. Each row holds only its text and
            // an optional footnote marker.
            var lines = new DataTable("ScopeOfSupply");

            // The only column carries the <sup> marker, hence the "Html:" prefix.
            lines.Columns.Add("Html:Value");

            // When the article has no shipment volumes (null), this list stays empty but is still
            // added below.
            var values = product.ShipmentVolumes;

            if (values != null)
            {
                // The footnote list is empty here, so the first new footnote in this loop gets
                // number 1.
                var index = (footnotes.Count + 1);
                foreach (var item in values)
                {
                    // The value -1 keeps the plain row unless a footnote is found or numbered
                    // below.
                    int secondIndex = -1;
                    //reset Items!
                    if (item.FootnoteID > 0)
                    {
                        // Equals-based lookup means a footnote shared by several entries is
                        // numbered only once.
                        if (footnotes.Contains(item.Footnote))
                        {
                            foreach (var f in footnotes)
                            {
                                if (f.Equals(item.Footnote))
                                {
                                    secondIndex = f.Index;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // The number is stored on the footnote object so the notes part can
                            // print it later.
                            var footnote = item.Footnote;
                            footnote.Index = index;
                            footnotes.Add(footnote);
                            secondIndex = index;
                            index++;
                        }

                    }

                    // A positive number means this entry has a footnote marker to show.
                    if (secondIndex > 0)
                    {
                        // Greek characters are replaced in the text before the marker is appended,
                        // for example "Text <sup>1)</sup>".
                        lines.Rows.Add(string.Format("{0} <sup>{1})</sup>", ApplicationHelper.ReplaceGreekChars(item.ShipmentVolumeTextBlock.Text), secondIndex));
                    }
                    else
                    {
                        // An entry without a footnote gets its text only, with the same
                        // Greek-character replacement.
                        lines.Rows.Add(ApplicationHelper.ReplaceGreekChars(item.ShipmentVolumeTextBlock.Text));
                    }
                }
            }

            // The scope-of-supply list source must precede the accessory list, because the
            // accessory numbering below continues from the footnotes collected here.
            templatePart.DataSources.Add(new PrintTemplateDatasource(lines, PrintTemplateDatasourceType.List));

            // This second list has the same single-column layout, filled from the article's
            // accessories.
            var lines2 = new DataTable("Accessory");

            lines2.Columns.Add("Html:Value");

            // A null collection leaves this table empty, but it is still added as a list source.
            var values2 = product.Accessories;

            if (values2 != null) {
                // The starting number is recomputed from the shared list. If the scope-of-supply
                // loop numbered two footnotes, the first new accessory footnote gets 3. An
                // accessory that shares a footnote with a scope-of-supply entry reuses that
                // entry's number.
                var index = (footnotes.Count + 1);
                foreach (var item in values2)
                {
                    // The value -1 means no marker for this accessory.
                    int secondIndex = -1;
                    //reset Items!
                    if (item.FootnoteID > 0)
                    {
                        // This compares against footnotes from both lists collected so far.
                        if (footnotes.Contains(item.Footnote))
                        {
                            foreach (var f in footnotes)
                            {
                                if (f.Equals(item.Footnote))
                                {
                                    secondIndex = f.Index;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Storing the number on the footnote makes the marker and the printed
                            // note agree.
                            var footnote = item.Footnote;
                            footnote.Index = index;
                            footnotes.Add(footnote);
                            secondIndex = index;
                            index++;
                        }

                    }

                    // A positive number selects the row with the superscript marker.
                    if (secondIndex > 0)
                    {
                        // The marker is appended after the Greek-character replacement, for
                        // example "Text <sup>3)</sup>".
                        lines2.Rows.Add(string.Format("{0} <sup>{1})</sup>", ApplicationHelper.ReplaceGreekChars(item.AccessoryTextBlock.Text), secondIndex));
                    }
                    else
                    {
                        // Plain text row for an accessory without a footnote.
                        lines2.Rows.Add(ApplicationHelper.ReplaceGreekChars(item.AccessoryTextBlock.Text));
                    }
                }
            }

            // The accessory list source is always added, even when empty.
            templatePart.DataSources.Add(new PrintTemplateDatasource(lines2, PrintTemplateDatasourceType.List));

            /* Print footnotes */
            AddFootnotes(templatePart, "Templates.Print.print-part-FN.doc", resMan, footnotes);

            // The part is appended after its notes sub-part has been attached.
            template.Parts.Add(templatePart);

            #endregion
        }

        /// <summary>
        /// Adds one part with a caption, an image file name cell and a list of the article's
        /// interface values (shortcut, title, display value). The given image goes to the part's
        /// field-merging callback.
        /// </summary>
        public static void AddDimensionsAndConnectionsPart(PrintTemplate template, string templateFile, Article product, StringResources resMan, Bitmap oplImage) {
            #region Creates the Docuemnt and clones it from a source docx file then set the localized values
            // Footnote numbers again start at 1, because this list is local to the part.
            List<FootnoteTextBlock> footnotes = new List<FootnoteTextBlock>();
            // Only this article part passes an image to ArticlePrintCallback; the technical data
            // and scope-of-supply parts pass null.
            var templatePart = new PrintTemplatePart(templateFile, template.Parts.Count > 0) {
                FieldMergingCallback = new ArticlePrintCallback(AppHost.Host.Current, oplImage)
            };


            // This header table has two columns: caption and image file name.
            var temp = new DataTable("Data");
            /*Table headers*/
            temp.Columns.Add("Maße&Anschlüsse");
            temp.Columns.Add("Maßzeichnung");

            // The second cell takes the entry at index 1 of
            // WebConstructionMeasurementImageFilenames, so that collection must hold at least two
            // entries.
            temp.Rows.Add(resMan["Vap.Product.DimensionsAndConnections"], product.WebConstructionMeasurementImageFilenames[1]);
            templatePart.DataSources.Add(new PrintTemplateDatasource(temp, PrintTemplateDatasourceType.Simple));

            // The interface list has three columns: shortcut, description and value.
            var lines = new DataTable("Values");
            lines.Columns.Add("Shortcut");
            // Only the description can carry the <sup> marker, so only it has the "Html:" prefix.
            lines.Columns.Add("Html:Description");
            lines.Columns.Add("Value");

            // A null InterfaceValues collection leaves this list empty but still added.
            var values = product.InterfaceValues;

            if (values != null)
            {
                // The footnote list is empty here, so the first marker is 1.
                var index = (footnotes.Count + 1);
                foreach (var item in values)
                {
                    // The value -1 marks an interface value without a footnote.
                    int secondIndex = -1;
                    //reset Items!
                    if (item.FootnoteID > 0)
                    {
                        // A footnote already used by an earlier interface value in this part keeps
                        // its number.
                        if (footnotes.Contains(item.Footnote))
                        {
                            foreach (var f in footnotes)
                            {
                                if (f.Equals(item.Footnote))
                                {
                                    secondIndex = f.Index;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A new footnote is numbered and stored for the notes part.
                            var footnote = item.Footnote;
                            footnote.Index = index;
                            footnotes.Add(footnote);
                            secondIndex = index;
                            index++;
                        }

                    }

                    // A positive number selects the marked description.
                    if (secondIndex > 0)
                    {
                        // Shortcut and DisplayValue are written as they come; only the title gets
                        // the marker, for example "Title <sup>1)</sup>".
                        lines.Rows.Add(item.InterfaceType.Shortcut, string.Format("{0} <sup>{1})</sup>", item.InterfaceType.Title, secondIndex), item.DisplayValue);
                    }
                    else
                    {
                        // This is the same row without a marker. No Greek-character replacement is
                        // applied anywhere in this part.
                        lines.Rows.Add(item.InterfaceType.Shortcut, item.InterfaceType.Title, item.DisplayValue);
                    }
                }
            }

            // The list source is added after the loop has numbered all footnotes.
            templatePart.DataSources.Add(new PrintTemplateDatasource(lines, PrintTemplateDatasourceType.List));

            /* Print footnotes */
            AddFootnotes(templatePart, "Templates.Print.print-part-FN.doc", resMan, footnotes);
            // The part is appended after AddFootnotes has attached its notes sub-part.
            template.Parts.Add(templatePart);

            #endregion
        }

        /// <summary>
        /// Builds the shared performance-data header part: one Simple table of label, value and
        /// unit triples read from args.ResMan and args.Values. The part is always returned, but it
        /// is added to args.Template only when addPart is true, so the variants below can add their
        /// own table first.
        /// </summary>
        public static PrintTemplatePart AddPerformanceDataPart(string templateFile, PrintArgs args, bool addPart) {
            // No FieldMergingCallback is set on performance parts. The flag is computed from
            // args.Template, as in the article parts.
            var templatePart = new PrintTemplatePart(templateFile, args.Template.Parts.Count > 0);
            #region set header and row row

            // All values go into a single one-row table. Each column receives, by position, the
            // matching argument of Rows.Add below, so any column added, removed or moved here
            // needs the same change there.
            var temp = new DataTable("PD");

            /*Table headers*/
            temp.Columns.AddRange(new DataColumn[]{
                new DataColumn("Leistungsdaten"),
                new DataColumn("Kältemittel"),
                new DataColumn("KältemittelWert"),	
                new DataColumn("KältemittelWert2"),	
                new DataColumn("Frequenz"),	
                new DataColumn("FrequenzWert"),
                new DataColumn("FrequenzUnit"),
                new DataColumn("Verdampfungstemperatur"),
                new DataColumn("VerdampfungstemperaturWert"),
                new DataColumn("VerdampfungstemperaturUnit"),
                new DataColumn("Verflüssigungstemperatur"),
                new DataColumn("VerflüssigungstemperaturWert"),
                new DataColumn("VerflüssigungstemperaturUnit"),
                new DataColumn("Verdampfungsdruck"),
                new DataColumn("VerdampfungsdruckWert"),	
                new DataColumn("VerdampfungsdruckUnit"),	
                new DataColumn("Verflüssigungsdruck"),	
                new DataColumn("VerflüssigungsdruckWert"),	
                new DataColumn("VerflüssigungsdruckUnit"),	
                new DataColumn("Unterkühlung"),
                new DataColumn("UnterkühlungWert"),	
                new DataColumn("UnterkühlungUnit"),	
                new DataColumn("Sauggastemperatur"),	
                new DataColumn("SauggastemperaturWert"),	
                new DataColumn("SauggastemperaturUnit"),	
                new DataColumn("NutzbareÜberhitzung"),	
                new DataColumn("NutzbareÜberhitzungWert"),	
                new DataColumn("NutzbareÜberhitzungUnit"),	
                new DataColumn("Verdichterkälteleistung"),	
                new DataColumn("VerdichterkälteleistungWert"),	
                new DataColumn("VerdichterkälteleistungUnit"),	
                new DataColumn("Verdampferkälteleistung"),	
                new DataColumn("VerdampferkälteleistungWert"),	
                new DataColumn("VerdampferkälteleistungUnit"),	
                new DataColumn("Leistungsaufnahme"),	
                new DataColumn("LeistungsaufnahmeWert"),	
                new DataColumn("LeistungsaufnahmeUnit"),	
                new DataColumn("Stromaufnahme"),	
                new DataColumn("StromaufnahmeWert"),	
                new DataColumn("StromaufnahmeUnit"),	
                new DataColumn("Kälteleistungszahl"),
                new DataColumn("KälteleistungszahlWert"),	
                new DataColumn("Verflüssigungsleistung"),	
                new DataColumn("VerflüssigungsleistungWert"),	
                new DataColumn("VerflüssigungsleistungUnit"),	
                new DataColumn("Massenstrom"),	
                new DataColumn("MassenstromWert"),	
                new DataColumn("MassenstromUnit"),	
                new DataColumn("Verdichtungsendtemperatur"),	
                new DataColumn("VerdichtungsendtemperaturWert"),	
                new DataColumn("VerdichtungsendtemperaturUnit"),
                new DataColumn("MaxEfcFrequenz"),	
                new DataColumn("MaxEfcFrequenzWert"),	
                new DataColumn("MaxEfcFrequenzUnit"),
                new DataColumn("LeistungsdatenHinweis")
            });

            // These three switches are read with false as the fallback. They decide the suction
            // label and whether the final-compression-temperature and max-frequency triples are
            // filled.
            bool isSuctionGasTemp = args.Values.GetValue("IsSuctionGasTemp", false);
            // This switch controls the final-compression-temperature triple.
            bool enableTv2 = args.Values.GetValue("EnableTv2", false);
            // This switch controls the max-frequency triple.
            bool enableMaxEfcFrequency = args.Values.GetValue("EnableMaxEfcFrequency", false);

            // ToString is called on the stored entry, so "DisplayAshrae" must yield a non-null
            // value. Splitting on commas gives "X, Y" → "X," and "Y", while "X" gives "X" and a
            // null second cell. Any parts after the second are dropped.
            var tempArr = args.Values["DisplayAshrae"].ToString().Split(',');

            // The argument order mirrors the column list above. When a switch is off, that
            // triple's label, value and unit are empty strings, so the template receives blank
            // cells. The final-compression triple takes its unit from UnitTo.
            temp.Rows.Add(
                args.ResMan["Vap.Product.PerformanceData"],
                args.ResMan["Vap.General.Refrigerant"],
                tempArr.Length > 1 ? tempArr[0].Trim() + "," : tempArr[0].Trim(),
                tempArr.Length > 1 ? tempArr[1].Trim() : null,
                args.ResMan["Vap.General.Frequency"],
                args.Values["ValueFrequency1"],
                args.Values["UnitFrequency"],
                args.ResMan["Vap.General.EvaporationTemperature"],
                args.Values["DisplayValueTo"],
                args.Values["UnitTo"],
                args.ResMan["Vap.General.CondensingTemperature"],
                args.Values["DisplayValueTc"],
                args.Values["UnitTc"],
                args.ResMan["Vap.General.EvaporationPressure"],
                args.Values["DisplayValuePo"],
                args.Values["UnitPo"],
                args.ResMan["Vap.General.CondensingPressure"],
                args.Values["DisplayValuePc"],
                args.Values["UnitPc"],
                args.ResMan["Vap.General.Subcooling"],
                args.Values["DisplayValueDtc2u"],
                args.Values["UnitDtc2u"],
                isSuctionGasTemp ? args.ResMan["Vap.General.SuctionGasTemperature"] : args.ResMan["Vap.General.SuctionGasOverheat"],
                args.Values["DisplayValueTv1"],
                args.Values["UnitTv1"],
                args.ResMan["Vap.General.UsableSuperheat"],
                args.Values["DisplayValueDto2h"],
                args.Values["UnitDto2h"],
                args.ResMan["Vap.General.Verdichterkälteleistung"],
                args.Values["ValueQo1di"],
                args.Values["UnitQodi"],
                args.ResMan["Vap.General.Verdampferkälteleistung"],
                args.Values["ValueQo1da"],
                args.Values["UnitQoda"],
                args.ResMan["Vap.General.Leistungsaufname"],
                args.Values["ValuePe1"],
                args.Values["UnitPe"],
                args.ResMan["Vap.General.Stromaufnahme"],
                args.Values["ValueI1"],
                args.Values["UnitI"],
                args.ResMan["Vap.General.Kälteleistungszahl"],
                args.Values["ValueCOP"],
                args.ResMan["Vap.General.Verflüssigungsleistung"],
                args.Values["ValueQc"],
                args.Values["UnitQc"],
                args.ResMan["Vap.General.Massenstrom"],
                args.Values["ValuemR"],
                args.Values["UnitmR"],
                enableTv2 ? args.ResMan["Vap.General.Verdichtungsendtemperatur"] : string.Empty,
                enableTv2 ? args.Values["ValueTv2"] : string.Empty,
                enableTv2 ? args.Values["UnitTo"] : string.Empty,
                enableMaxEfcFrequency ? args.ResMan["Vap.General.MaxEfcFrequency"] : string.Empty,
                enableMaxEfcFrequency ? args.Values["ValueMaxEfcFrequency"] : string.Empty,
                enableMaxEfcFrequency ? args.Values["UnitFrequency"] : string.Empty,
                args.Values["PerformanceDataHint"]);

            // This is the only data source added here; the variants add theirs after it.
            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp, PrintTemplateDatasourceType.Simple));
            #endregion
            // The variants pass false and add the part themselves after their second table, so the
            // part enters the template exactly once.
            if (addPart)
            {
                args.Template.Parts.Add(templatePart);
            }
            // Callers that passed addPart true can ignore the return value; the variants use it to
            // add their second table.
            return templatePart;
        }

        /// <summary>
        /// This is the performance part for the "Open" variant: the shared header table plus
        /// rotation speed, drive power and torque triples.
        /// </summary>
        public static PrintTemplatePart AddPerformanceDataPartOpen(string templateFile, PrintArgs args) {
            // Passing false keeps the part out of the template until the second table is attached
            // below.
            var templatePart = AddPerformanceDataPart(templateFile, args, false);
            #region set header and row row

            // This one-row table is added after the shared "PD" table.
            var temp = new DataTable("Open");

            /*Table headers*/
            temp.Columns.AddRange(new DataColumn[]{
                new DataColumn("Drehzahl"),
                new DataColumn("DrehzahlWert"),
                new DataColumn("DrehzahlUnit"),
                new DataColumn("Antriebsleistung"),
                new DataColumn("AntriebsleistungWert"),
                new DataColumn("AntriebsleistungUnit"),
                new DataColumn("Drehmoment"),
                new DataColumn("DrehmomentWert"),
                new DataColumn("DrehmomentUnit")
            });


            // Drive power uses ValuePe1 and UnitPe, the same entries that fill the
            // power-consumption triple of the shared table.
            temp.Rows.Add(
                args.ResMan["Vap.General.RotationSpeed"],
                args.Values["ValueRotationSpeed"],
                args.Values["UnitRotationSpeed"],
                args.ResMan["Vap.General.DrivePower"],
                args.Values["ValuePe1"],
                args.Values["UnitPe"],
                args.ResMan["Vap.General.Torque"],
                args.Values["ValueM"],
                args.Values["UnitM"]);

            // This becomes the part's second Simple source.
            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp, PrintTemplateDatasourceType.Simple));
            #endregion
            // This is the single point where this variant's part is added to the template.
            args.Template.Parts.Add(templatePart);
            return templatePart;
        }

        /// <summary>
        /// This is the performance part for the ShL variant: the shared header table plus one
        /// air-inlet-temperature triple.
        /// </summary>
        public static PrintTemplatePart AddPerformanceDataPartShL(string templateFile, PrintArgs args) {
            // Passing false keeps the part out of the template until the "SHL" table is added.
            var templatePart = AddPerformanceDataPart(templateFile, args, false);
            #region set header and row row

            // This table has one label, value and unit triple.
            var temp = new DataTable("SHL");

            /*Table headers*/
            temp.Columns.AddRange(new DataColumn[]{
                new DataColumn("Lufteintrittstemperatur"),
                new DataColumn("LufteintrittstemperaturWert"),
                new DataColumn("LufteintrittstemperaturUnit")
            });


            // Label from ResMan and value and unit from the ValueTle and UnitTle entries.
            temp.Rows.Add(        
                args.ResMan["Vap.General.Lufteintrittstemperatur"],
                args.Values["ValueTle"],
                args.Values["UnitTle"]);

            // This is added after the shared table.
            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp, PrintTemplateDatasourceType.Simple));
            #endregion
            // The part is appended once, here.
            args.Template.Parts.Add(templatePart);
            return templatePart;
        }

        /// <summary>
        /// This is the performance part for the railway variant: the shared header table plus one
        /// row that pairs frequency and voltage.
        /// </summary>
        public static PrintTemplatePart AddPerformanceDataPartRailway(string templateFile, PrintArgs args) {
            // Passing false keeps the part out of the template until the "mobile" table is
            // attached.
            var templatePart = AddPerformanceDataPart(templateFile, args, false);
            #region set header and row row

            // Value and unit share a cell here, unlike the separate value and unit columns of the
            // other variants.
            var temp = new DataTable("mobile");

            /*Table headers*/
            temp.Columns.AddRange(new DataColumn[]{
                new DataColumn("FrequenzUndSpannung"),
                new DataColumn("FrequenzWertUndUnit"),
                new DataColumn("SpannungWertUndUnit")
            });


            // Each cell joins value and unit with one space, so "50" and "Hz" give "50 Hz". No
            // Trim is applied, so an empty unit leaves a trailing space.
            temp.Rows.Add(
                args.ResMan["Vap.General.FrequencyVoltage"],
                string.Format("{0} {1}", args.Values["ValueFrequency1"], args.Values["UnitFrequency"]),
                string.Format("{0} {1}", args.Values["ValueVoltage1"], args.Values["UnitVoltage"]));

            // This is added after the shared table.
            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp, PrintTemplateDatasourceType.Simple));
            #endregion
            // The part is appended once, here.
            args.Template.Parts.Add(templatePart);
            return templatePart;
        }

        /// <summary>
        /// This is the performance part for the duplex variant: the shared header table plus
        /// per-compressor values for two compressors and their totals.
        /// </summary>
        public static PrintTemplatePart AddPerformanceDataPartDuplex(string templateFile, PrintArgs args) {
            // Passing false keeps the part out of the template until the "Duplex" table is
            // attached.
            var templatePart = AddPerformanceDataPart(templateFile, args, false);
            #region set header and row row

            // This table holds values only, no units, in groups of first, second and total.
            var temp = new DataTable("Duplex");

            /*Table headers*/
            temp.Columns.AddRange(new DataColumn[]{
                new DataColumn("Verdichter"),
                new DataColumn("Summe"),
                new DataColumn("FrequenzWert1"),
                new DataColumn("FrequenzWert2"),
                new DataColumn("VerdichterkälteleistungWert1"),
                new DataColumn("VerdichterkälteleistungWert2"),
                new DataColumn("VerdichterkälteleistungWertTotal"),
                new DataColumn("VerdampferkälteleistungWert1"),
                new DataColumn("VerdampferkälteleistungWert2"),
                new DataColumn("VerdampferkälteleistungWertTotal"),
                new DataColumn("LeistungsaufnahmeWert1"),
                new DataColumn("LeistungsaufnahmeWert2"),
                new DataColumn("LeistungsaufnahmeWertTotal"),
                new DataColumn("StromaufnahmeWert1"),
                new DataColumn("StromaufnahmeWert2"),
                new DataColumn("StromaufnahmeWertTotal")
            });

            // Entries ending in 1 and 2 fill the first and second compressor cells, and entries
            // ending in Total fill the sum cells. Frequency has no total column.
            temp.Rows.Add(
                args.ResMan["Vap.General.Compressor"],
                args.ResMan["Vap.Product.Sum"],
                args.Values["ValueFrequency1"],
                args.Values["ValueFrequency2"],
                args.Values["ValueQo1di"],
                args.Values["ValueQo2di"],
                args.Values["ValueQoTotaldi"],
                args.Values["ValueQo1da"],
                args.Values["ValueQo2da"],
                args.Values["ValueQoTotalda"],
                args.Values["ValuePe1"],
                args.Values["ValuePe2"],
                args.Values["ValuePeTotal"],
                args.Values["ValueI1"],
                args.Values["ValueI2"],
                args.Values["ValueITotal"]);

            // This is added after the shared table.
            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp, PrintTemplateDatasourceType.Simple));
            #endregion
            // The part is appended once, here.
            args.Template.Parts.Add(templatePart);
            return templatePart;
        }

        /// <summary>
        /// This is the performance part for the transcritical variant: the shared header table plus
        /// high-pressure, gas-cooler-outlet-temperature and gas-cooler-output triples.
        /// </summary>
        public static PrintTemplatePart AddPerformanceDataPartTranscritical(string templateFile, PrintArgs args) {
            // Passing false keeps the part out of the template until the "Transcritical" table is
            // attached.
            var templatePart = AddPerformanceDataPart(templateFile, args, false);
            #region set header and row row

            // This table has three label, value and unit triples in one row.
            var temp = new DataTable("Transcritical");

            /*Table headers*/
            temp.Columns.AddRange(new DataColumn[]{
                new DataColumn("Hochdruck"),
                new DataColumn("HochdruckWert"),
                new DataColumn("HochdruckUnit"),
                new DataColumn("Gaskühleraustrittstemperatur"),
                new DataColumn("GaskühleraustrittstemperaturWert"),
                new DataColumn("GaskühleraustrittstemperaturUnit"),
                new DataColumn("Gaskühlerleistung"),
                new DataColumn("GaskühlerleistungWert"),
                new DataColumn("GaskühlerleistungUnit")
            });


            // Gas-cooler output reads ValueQc and UnitQc, the same entries that fill the
            // condensing-output triple of the shared table.
            temp.Rows.Add(
                args.ResMan["Vap.General.HighPressure"],
                args.Values["DisplayValuePhd"],
                args.Values["UnitPhd"],
                args.ResMan["Vap.General.Gaskühleraustrittstemp"],
                args.Values["ValueTga"],
                args.Values["UnitTga"],
                args.ResMan["Vap.General.Gaskühlerleistung"],
                args.Values["ValueQc"],
                args.Values["UnitQc"]);

            // This is added after the shared table.
            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp, PrintTemplateDatasourceType.Simple));
            #endregion
            // The part is appended once, here.
            args.Template.Parts.Add(templatePart);
            return templatePart;
        }

        /// <summary>
        /// This is the performance part for the HGZ variant: the shared header table plus one
        /// intercooler-outlet-temperature triple.
        /// </summary>
        public static PrintTemplatePart AddPerformanceDataPartHGZ(string templateFile, PrintArgs args) {
            // Passing false keeps the part out of the template until the "HGZ" table is attached.
            var templatePart = AddPerformanceDataPart(templateFile, args, false);
            #region set header and row row

            // This table has one label, value and unit triple.
            var temp = new DataTable("HGZ");

            /*Table headers*/
            temp.Columns.AddRange(new DataColumn[]{
                new DataColumn("TempZwischenkühleraustritt"),
                new DataColumn("TempZwischenkühleraustrittWert"),
                new DataColumn("TempZwischenkühleraustrittUnit")
            });


            // Value and unit come from the ValuetFUA and UnittFUA entries.
            temp.Rows.Add(
                args.ResMan["Vap.General.TemperaturZwischenkühleraustritt"],
                args.Values["ValuetFUA"],
                args.Values["UnittFUA"]);

            // This is added after the shared table.
            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp, PrintTemplateDatasourceType.Simple));
            #endregion
            // The part is appended once, here.
            args.Template.Parts.Add(templatePart);
            return templatePart;
        }

        /// <summary>
        /// Nests a notes part inside the given part, not inside the top-level template. It does
        /// nothing when blocks is null or empty, so parts without footnotes get no notes section.
        /// </summary>
        public static void AddFootnotes(PrintTemplatePart template, string templateFile ,StringResources resMan, List<FootnoteTextBlock> blocks) {
            if((blocks != null) && (blocks.Count > 0)) {
                // The flag comes from the parent part's own Parts count. It is false when this
                // notes part is the first one nested in the parent.
                var templatePart = new PrintTemplatePart(templateFile, template.Parts.Count > 0);

                #region Build data

                // This one-row caption table holds the localized notes heading.
                var temp = new DataTable("TD");
                /*Table headers*/
                temp.Columns.Add("Bemerkungen");

                // A single row holds the heading looked up by its resource key.
                temp.Rows.Add(resMan["Vap.Print.Notes"]);

                templatePart.DataSources.Add(
                    new PrintTemplateDatasource(temp,
                        PrintTemplateDatasourceType.Simple));

                // This list has one row per footnote.
                var lines = new DataTable("Values");

                lines.Columns.Add("Index");
                lines.Columns.Add("Value");

                // Footnotes were appended with rising numbers, so rows come out in ascending
                // number order, 1, 2, 3, matching the markers in the parent part.
                foreach (var l in blocks)
                {
                    // Index is printed as stored on the footnote. The text is passed through
                    // GetPlainText before printing.
                    lines.Rows.Add(l.Index, Caldedex.Vap.Runtime.BLL.Helper.StringHelper.GetPlainText(l.Text));
                }

                templatePart.DataSources.Add(new PrintTemplateDatasource(lines, PrintTemplateDatasourceType.List));
                #endregion

                // Attaching here, before the caller appends the parent part, lets the parent enter
                // the template with its notes already inside.
                template.Parts.Add(templatePart);
            }
        }

        /// <summary>
        /// Builds one part with a header row and two grids that share the same
        /// evaporating-temperature columns. The "Values" grid has one row per condensing
        /// temperature (subcritical), and the "ValuesT" grid has one row per gas-cooler temperature
        /// (transcritical).
        /// </summary>
        public static void AddPerformanceDataTableT(string templateFile, PrintArgs args) {
            var templatePart = new PrintTemplatePart(templateFile, args.Template.Parts.Count > 0);

            // Each array falls back to an empty one. An empty TcValues or TgaValues gives an empty
            // grid, while ToValues is indexed directly in the header below.
            double[] tcValues = args.Values.GetValue("TcValues", new double[] { });
            double[] toValues = args.Values.GetValue("ToValues", new double[] { });
            double[] tgaValues = args.Values.GetValue("TgaValues", new double[] { });

            #region Set Column Header and row

            // This header table carries the title, two grid captions, ten column temperatures and
            // three parameter lines.
            var temp = new DataTable("Data");

            /*Table headers*/
            temp.Columns.Add("TabelleLeistungsdaten");
            temp.Columns.Add("Subkritisch");
            temp.Columns.Add("Transkritisch");
            temp.Columns.Add("Column1");
            temp.Columns.Add("Column2");
            temp.Columns.Add("Column3");
            temp.Columns.Add("Column4");
            temp.Columns.Add("Column5");
            temp.Columns.Add("Column6");
            temp.Columns.Add("Column7");
            temp.Columns.Add("Column8");
            temp.Columns.Add("Column9");
            temp.Columns.Add("Column10");
            temp.Columns.Add("Param1Value");
            temp.Columns.Add("Param2Value");
            temp.Columns.Add("Param3Value");

            // The header reads ToValues at indexes 0 to 9, so the array needs at least ten
            // entries. A slot equal to double.MinValue marks an unused column and prints as null.
            // Other slots are converted for display and formatted "N0", so a converted 7.6 prints
            // as "8". The suction label falls back to true here, unlike the false fallback in
            // AddPerformanceDataPart.
            temp.Rows.Add(
                args.ResMan["Vap.Product.TablePerformanceData"],
                args.ResMan["Vap.General.Subcritical"] ,
                args.ResMan["Vap.General.Transcritical"] ,
                toValues[0] == double.MinValue? null : UnitConverter.ConvertTemperatureForDisplay(toValues[0]).ToString("N0")  ,
                toValues[1] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[1]).ToString("N0")  ,
                toValues[2] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[2]).ToString("N0")  ,
                toValues[3] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[3]).ToString("N0")  ,
                toValues[4] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[4]).ToString("N0")  ,
                toValues[5] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[5]).ToString("N0")  ,
                toValues[6] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[6]).ToString("N0")  ,
                toValues[7] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[7]).ToString("N0")  ,
                toValues[8] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[8]).ToString("N0")  ,
                toValues[9] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[9]).ToString("N0") ,
                string.Format("{0}: {1} {2}", args.ResMan["Vap.General.Frequency"], args.Values["ValueFrequency1"], args.Values["UnitFrequency"]),
                string.Format("{0}: {1} {2}", args.Values.GetValue("IsSuctionGasTemp", true)
                    ? args.ResMan["Vap.General.SuctionGasTemperature"]
                    : args.ResMan["Vap.General.SuctionGasOverheat"],
                            args.Values["DisplayValueTv1"],
                            args.Values["UnitTv1"]),
                string.Format("{0}: {1} {2}", args.ResMan["Vap.General.Subcooling"], args.Values["DisplayValueDtc2u"], args.Values["UnitDtc2u"])
                );

            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp, PrintTemplateDatasourceType.Simple));
            #endregion

            #region T Table
            // The subcritical grid has two row-head columns and ten value columns, matching the
            // ten header temperatures.
            var temp2 = new DataTable("Values");

            /*Table headers*/
            temp2.Columns.Add("RowHeader1");
            temp2.Columns.Add("RowHeader2");
            temp2.Columns.Add("Value1");
            temp2.Columns.Add("Value2");
            temp2.Columns.Add("Value3");
            temp2.Columns.Add("Value4");
            temp2.Columns.Add("Value5");
            temp2.Columns.Add("Value6");
            temp2.Columns.Add("Value7");
            temp2.Columns.Add("Value8");
            temp2.Columns.Add("Value9");
            temp2.Columns.Add("Value10");            

            // Each condensing temperature becomes one grid row.
            foreach (var tc in tcValues) {
                double tCond = tc;

                // The row is added empty first and its cells are assigned once the list item has
                // computed them.
                DataRow dataRow = temp2.Rows.Add();
                // This holds one parameter set per column temperature for the current row.
                List<CalculationParameters> tempCalculations = new List<CalculationParameters>();

                // Parameter sets are added in ToValues order, the same order as the header
                // columns.
                foreach (var to in toValues) {
                    double tEva = to;

                    var calculationParam = new CalculationParameters() {
                        AppHost = AppHost.Host.Current,
                        Compressor = args.Article,
                        CapacityData = args.CapactiyData,
                        Motor = args.Article.DefaultVapMotor,
                        RefrigerantAshrae = args.Values.GetValue("Ashrae", string.Empty),
                        Frequency1 = ConvertHelper.ToDouble(args.Values.GetValue("ValueFrequency1")),
                        Frequency2 = ConvertHelper.ToDouble(args.Values.GetValue("ValueFrequency1")),
                        FrequencyMotor = ConvertHelper.ToDouble(args.Values.GetValue("ValueFrequency1")),
                        Voltage1 = ConvertHelper.ToDouble(args.Values.GetValue("ValueVoltage1")),
                        VoltageMotor = ConvertHelper.ToDouble(args.Values.GetValue("ValueVoltage1")),
                        To = tEva,
                        Tc = tCond,
                        Tv1 = ConvertHelper.ToDouble(args.Values.GetValue("ValueTv1")),
                        Dtc2u = ConvertHelper.ToDouble(args.Values.GetValue("ValueDtc2u")),
                        Dto2h = ConvertHelper.ToDouble(args.Values.GetValue("ValueDto2h")),
                        IsDto2h100P = args.Values.GetValue("IsDto2h100P", true),
                        IsSuctionGasTemp = args.Values.GetValue("IsSuctionGasTemp", true)
                    };

                    // The list is collected for the whole row before one list item is built from
                    // it.
                    tempCalculations.Add(calculationParam);
                }

                // PerformanceDataSubListItem turns the row's parameter sets into two row heads and
                // ten values.
                PerformanceDataListItemBase item = new PerformanceDataSubListItem(tempCalculations.ToArray());

                // The cells are copied by name from the item's properties into the already-added
                // row.
                dataRow["RowHeader1"] = item.RowHead1;
                dataRow["RowHeader2"] = item.RowHead2;
                dataRow["Value1"] = item.Value1;
                dataRow["Value2"] = item.Value2;
                dataRow["Value3"] = item.Value3;
                dataRow["Value4"] = item.Value4;
                dataRow["Value5"] = item.Value5;
                dataRow["Value6"] = item.Value6;
                dataRow["Value7"] = item.Value7;
                dataRow["Value8"] = item.Value8;
                dataRow["Value9"] = item.Value9;
                dataRow["Value10"] = item.Value10;
            }

            // The first grid is wrapped before the variable is reused for the second grid.
            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp2, PrintTemplateDatasourceType.List));
            #endregion

            #region Tg Table

            // Reassigning temp2 does not touch the "Values" table already wrapped above; the new
            // "ValuesT" table gets the same columns.
            temp2 = new DataTable("ValuesT");

            /*Table headers*/
            temp2.Columns.Add("RowHeader1");
            temp2.Columns.Add("RowHeader2");
            temp2.Columns.Add("Value1");
            temp2.Columns.Add("Value2");
            temp2.Columns.Add("Value3");
            temp2.Columns.Add("Value4");
            temp2.Columns.Add("Value5");
            temp2.Columns.Add("Value6");
            temp2.Columns.Add("Value7");
            temp2.Columns.Add("Value8");
            temp2.Columns.Add("Value9");
            temp2.Columns.Add("Value10");

            // Each gas-cooler temperature becomes one row of the transcritical grid. These rows
            // use the same ToValues columns as the subcritical grid.
            foreach (var tg in tgaValues) {
                double tCond = tg;

                // The row is added empty first and filled from the list item below.
                DataRow dataRow = temp2.Rows.Add();
                List<CalculationParameters> tempCalculations = new List<CalculationParameters>();

                // Parameter sets are added in ToValues order, matching the header columns.
                foreach (var to in toValues) {
                    double tEva = to;

                    // This is identical to the subcritical set except that the row temperature
                    // goes to Tg2 and Tc is not set.
                    var calculationParam = new CalculationParameters() {
                        AppHost = AppHost.Host.Current,
                        Compressor = args.Article,
                        CapacityData = args.CapactiyData,
                        Motor = args.Article.DefaultVapMotor,
                        RefrigerantAshrae = args.Values.GetValue("Ashrae", string.Empty),
                        Frequency1 = ConvertHelper.ToDouble(args.Values.GetValue("ValueFrequency1")),
                        Frequency2 = ConvertHelper.ToDouble(args.Values.GetValue("ValueFrequency1")),
                        FrequencyMotor = ConvertHelper.ToDouble(args.Values.GetValue("ValueFrequency1")),
                        Voltage1 = ConvertHelper.ToDouble(args.Values.GetValue("ValueVoltage1")),
                        VoltageMotor = ConvertHelper.ToDouble(args.Values.GetValue("ValueVoltage1")),
                        To = tEva,
                        Tg2 = tCond,
                        Tv1 = ConvertHelper.ToDouble(args.Values.GetValue("ValueTv1")),
                        Dtc2u = ConvertHelper.ToDouble(args.Values.GetValue("ValueDtc2u")),
                        Dto2h = ConvertHelper.ToDouble(args.Values.GetValue("ValueDto2h")),
                        IsDto2h100P = args.Values.GetValue("IsDto2h100P", true),
                        IsSuctionGasTemp = args.Values.GetValue("IsSuctionGasTemp", true)
                    };

                    tempCalculations.Add(calculationParam);
                }

                // PerformanceDataTransListItem computes the row heads and values for the
                // transcritical row.
                PerformanceDataListItemBase item = new PerformanceDataTransListItem(tempCalculations.ToArray());

                // The cells are copied from the item by name.
                dataRow["RowHeader1"] = item.RowHead1;
                dataRow["RowHeader2"] = item.RowHead2;
                dataRow["Value1"] = item.Value1;
                dataRow["Value2"] = item.Value2;
                dataRow["Value3"] = item.Value3;
                dataRow["Value4"] = item.Value4;
                dataRow["Value5"] = item.Value5;
                dataRow["Value6"] = item.Value6;
                dataRow["Value7"] = item.Value7;
                dataRow["Value8"] = item.Value8;
                dataRow["Value9"] = item.Value9;
                dataRow["Value10"] = item.Value10;
            }

            // The transcritical grid is the part's third data source, after the header and the
            // subcritical grid.
            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp2, PrintTemplateDatasourceType.List));
            #endregion

            // The whole part is appended once all three sources are in place.
            args.Template.Parts.Add(templatePart);
        }
        /// <summary>
        /// Builds one part with a header row and one performance grid: rows are condensing
        /// temperatures (or air-inlet temperatures for ShaL/ShgL articles) and columns are
        /// evaporating temperatures. The list item type is chosen per article.
        /// </summary>
        public static void AddPerformanceDataTable(string templateFile, PrintArgs args) {
            var templatePart = new PrintTemplatePart(templateFile, args.Template.Parts.Count > 0);

            // Empty fallbacks give an empty grid for TcValues, while ToValues must still hold the
            // ten header slots read below.
            double[] tcValues = args.Values.GetValue("TcValues", new double[] { });
            double[] toValues = args.Values.GetValue("ToValues", new double[] { });

            #region Set Column Header and row

            // This header table has the same layout as in AddPerformanceDataTableT, with the two
            // captions renamed ColumnHeader1 and ColumnHeader2.
            var temp = new DataTable("Data");

            /*Table headers*/
            temp.Columns.Add("TabelleLeistungsdaten");
            temp.Columns.Add("ColumnHeader1");
            temp.Columns.Add("ColumnHeader2");
            temp.Columns.Add("Column1");
            temp.Columns.Add("Column2");
            temp.Columns.Add("Column3");
            temp.Columns.Add("Column4");
            temp.Columns.Add("Column5");
            temp.Columns.Add("Column6");
            temp.Columns.Add("Column7");
            temp.Columns.Add("Column8");
            temp.Columns.Add("Column9");
            temp.Columns.Add("Column10");
            temp.Columns.Add("Param1Value");
            temp.Columns.Add("Param2Value");
            temp.Columns.Add("Param3Value");
            
            // The row-axis label is "tle [" plus the unit description plus "]" for ShaL or ShgL
            // articles, and "tc [...]" otherwise. The unit description is read from settings on
            // each use of displayUserTemperatureUnit.
            string toc = args.Article.IsShaLArticle || args.Article.IsShgLArticle ? "tle [" + displayUserTemperatureUnit + "]" : "tc [" + displayUserTemperatureUnit + "]";

            // Column temperatures follow the same rule as in AddPerformanceDataTableT:
            // double.MinValue gives a null cell, and other values are converted and rounded with
            // "N0". On the mobile version the first parameter line shows frequency and voltage,
            // for example "Label: 50 Hz / 400 V"; otherwise it shows frequency only.
            temp.Rows.Add(
                args.ResMan["Vap.Product.TablePerformanceData"],
                toc,
                "to [" + displayUserTemperatureUnit + "]",
                toValues[0] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[0]).ToString("N0"),
                toValues[1] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[1]).ToString("N0"),
                toValues[2] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[2]).ToString("N0"),
                toValues[3] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[3]).ToString("N0"),
                toValues[4] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[4]).ToString("N0"),
                toValues[5] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[5]).ToString("N0"),
                toValues[6] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[6]).ToString("N0"),
                toValues[7] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[7]).ToString("N0"),
                toValues[8] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[8]).ToString("N0"),
                toValues[9] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[9]).ToString("N0"),

                // Display for railway version weitherdata
                AppHost.Host.Current.Settings.IsMobileVersion
                ? string.Format("{0}: {1} {2} / {3} {4}", args.ResMan["Vap.General.FrequencyVoltage"], args.Values["ValueFrequency1"], args.Values["UnitFrequency"], args.Values["ValueVoltage1"], args.Values["UnitVoltage"])
                : string.Format("{0}: {1} {2}", args.ResMan["Vap.General.Frequency"], args.Values["ValueFrequency1"], args.Values["UnitFrequency"]),

                string.Format("{0}: {1} {2}", args.Values.GetValue("IsSuctionGasTemp", true)
                    ? args.ResMan["Vap.General.SuctionGasTemperature"]
                    : args.ResMan["Vap.General.SuctionGasOverheat"],
                              args.Values["DisplayValueTv1"],
                              args.Values["UnitTv1"]),
                string.Format("{0}: {1} {2}",
                              args.ResMan["Vap.General.Subcooling"],
                              args.Values["DisplayValueDtc2u"],
                              args.Values["UnitDtc2u"])
                );

            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp, PrintTemplateDatasourceType.Simple));
            #endregion

            #region Performance Data
            // The grid has two row-head columns and ten value columns.
            var temp2 = new DataTable("Values");

            /*Table headers*/
            temp2.Columns.Add("RowHeader1");
            temp2.Columns.Add("RowHeader2");
            temp2.Columns.Add("Value1");
            temp2.Columns.Add("Value2");
            temp2.Columns.Add("Value3");
            temp2.Columns.Add("Value4");
            temp2.Columns.Add("Value5");
            temp2.Columns.Add("Value6");
            temp2.Columns.Add("Value7");
            temp2.Columns.Add("Value8");
            temp2.Columns.Add("Value9");
            temp2.Columns.Add("Value10");

            // Each row temperature becomes one grid row.
            foreach (var tc in tcValues) {
                double tCond = tc;
                // This holds one parameter set per column temperature for the current row.
                List<CalculationParameters> tempCalculations = new List<CalculationParameters>();

                // Parameter sets are added in ToValues order, matching the header columns.
                foreach (var to in toValues) {
                    double tEva = to;

                    // Tc and Tle both receive the row temperature, in line with the tc or tle
                    // label chosen at the header. Frequency2 reads ValueFrequency2 here, where
                    // AddPerformanceDataTableT reads ValueFrequency1.
                    var calculationParam = new CalculationParameters() {
                        AppHost = AppHost.Host.Current,
                        Compressor = args.Article,
                        CapacityData = args.CapactiyData,
                        Motor = args.Article.DefaultVapMotor,
                        RefrigerantAshrae = args.Values.GetValue("Ashrae", string.Empty),
                        Frequency1 = ConvertHelper.ToDouble(args.Values.GetValue("ValueFrequency1")),
                        Frequency2 = ConvertHelper.ToDouble(args.Values.GetValue("ValueFrequency2")),
                        FrequencyMotor = ConvertHelper.ToDouble(args.Values.GetValue("ValueFrequency1")),
                        Voltage1 = ConvertHelper.ToDouble(args.Values.GetValue("ValueVoltage1")),
                        VoltageMotor = ConvertHelper.ToDouble(args.Values.GetValue("ValueVoltage1")),
                        To = tEva,
                        Tc = tCond,
                        Tle = tCond,
                        Tv1 = ConvertHelper.ToDouble(args.Values.GetValue("ValueTv1")),
                        Dtc2u = ConvertHelper.ToDouble(args.Values.GetValue("ValueDtc2u")),
                        Dto2h = ConvertHelper.ToDouble(args.Values.GetValue("ValueDto2h")),
                        IsDto2h100P = args.Values.GetValue("IsDto2h100P", true),
                        IsSuctionGasTemp = args.Values.GetValue("IsSuctionGasTemp", true)
                    };

                    // The row's list is complete once every column temperature has a parameter
                    // set.
                    tempCalculations.Add(calculationParam);
                }
                // The duplex check comes first, so a duplex article gets
                // PerformanceDataDupListItem even if it is also flagged ShaL or ShgL.
                PerformanceDataListItemBase item;
                if (args.Article.IsDuplexArticle)
                {
                    item = new PerformanceDataDupListItem(tempCalculations.ToArray());
                }
                else
                {
                    // Non-duplex ShaL or ShgL articles get PerformanceDataShlListItem, and all
                    // others get PerformanceDataStdListItem.
                    if (args.Article.IsShaLArticle || args.Article.IsShgLArticle) { item = new PerformanceDataShlListItem(tempCalculations.ToArray()); } else { item = new PerformanceDataStdListItem(tempCalculations.ToArray()); }
                }
                // Unlike the T method, the row is added only after the item exists. The cells are
                // then copied by name.
                DataRow row = temp2.Rows.Add();
                row["RowHeader1"] = item.RowHead1;
                row["RowHeader2"] = item.RowHead2;
                row["Value1"] = item.Value1;
                row["Value2"] = item.Value2;
                row["Value3"] = item.Value3;
                row["Value4"] = item.Value4;
                row["Value5"] = item.Value5;
                row["Value6"] = item.Value6;
                row["Value7"] = item.Value7;
                row["Value8"] = item.Value8;
                row["Value9"] = item.Value9;
                row["Value10"] = item.Value10;
            }

            // The grid is added as the part's second source, after the header.
            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp2, PrintTemplateDatasourceType.List));
            #endregion

            // The part is appended once both sources are in place.
            args.Template.Parts.Add(templatePart);
        }

        /// <summary>
        /// Builds the header row and grid for the open-compressor variant. It has the same layout
        /// as AddPerformanceDataTable, but rotation speed replaces frequency and voltage in both
        /// the header and the calculations, and every row uses PerformanceDataOpenListItem.
        /// </summary>
        public static void AddPerformanceDataTableF(string templateFile, PrintArgs args) {
            var templatePart = new PrintTemplatePart(templateFile, args.Template.Parts.Count > 0);
            #region Set Column Header and row

            // As in the other table methods, an empty TcValues gives no rows, while ToValues must
            // hold the ten slots read in the header.
            double[] tcValues = args.Values.GetValue("TcValues", new double[] { });
            double[] toValues = args.Values.GetValue("ToValues", new double[] { });

            // This header table has the same columns as AddPerformanceDataTable.
            var temp = new DataTable("Data");

            /*Table headers*/
            temp.Columns.Add("TabelleLeistungsdaten");
            temp.Columns.Add("ColumnHeader1");
            temp.Columns.Add("ColumnHeader2");
            temp.Columns.Add("Column1");
            temp.Columns.Add("Column2");
            temp.Columns.Add("Column3");
            temp.Columns.Add("Column4");
            temp.Columns.Add("Column5");
            temp.Columns.Add("Column6");
            temp.Columns.Add("Column7");
            temp.Columns.Add("Column8");
            temp.Columns.Add("Column9");
            temp.Columns.Add("Column10");
            temp.Columns.Add("Param1Value");
            temp.Columns.Add("Param2Value");
            temp.Columns.Add("Param3Value");

            // The row axis is always labelled tc here. The first parameter line reads rotation
            // speed with fallbacks 0.0 and an empty unit, while the other two lines index
            // args.Values directly.
            temp.Rows.Add(
                args.ResMan["Vap.Product.TablePerformanceData"],
                "tc [" + displayUserTemperatureUnit + "]",
                "to [" + displayUserTemperatureUnit + "]",
                toValues[0] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[0]).ToString("N0"),
                toValues[1] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[1]).ToString("N0"),
                toValues[2] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[2]).ToString("N0"),
                toValues[3] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[3]).ToString("N0"),
                toValues[4] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[4]).ToString("N0"),
                toValues[5] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[5]).ToString("N0"),
                toValues[6] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[6]).ToString("N0"),
                toValues[7] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[7]).ToString("N0"),
                toValues[8] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[8]).ToString("N0"),
                toValues[9] == double.MinValue ? null : UnitConverter.ConvertTemperatureForDisplay(toValues[9]).ToString("N0"),
                
                string.Format("{0}: {1} {2}", args.ResMan["Vap.General.RotationSpeed"], args.Values.GetValue("ValueRotationSpeed", 0.0), args.Values.GetValue("UnitRotationSpeed", string.Empty)),
                string.Format("{0}: {1} {2}", args.Values.GetValue("IsSuctionGasTemp", true) ? args.ResMan["Vap.General.SuctionGasTemperature"] : args.ResMan["Vap.General.SuctionGasOverheat"],
                              args.Values["DisplayValueTv1"],
                              args.Values["UnitTv1"]),
                string.Format("{0}: {1} {2}", 
                              args.ResMan["Vap.General.Subcooling"], 
                              args.Values["DisplayValueDtc2u"], 
                              args.Values["UnitDtc2u"])               
                );

            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp, PrintTemplateDatasourceType.Simple));
            #endregion

            #region Performance Data
            // The grid has two row-head columns and ten value columns.
            var temp2 = new DataTable("Values");

            /*Table headers*/
            temp2.Columns.Add("RowHeader1");
            temp2.Columns.Add("RowHeader2");
            temp2.Columns.Add("Value1");
            temp2.Columns.Add("Value2");
            temp2.Columns.Add("Value3");
            temp2.Columns.Add("Value4");
            temp2.Columns.Add("Value5");
            temp2.Columns.Add("Value6");
            temp2.Columns.Add("Value7");
            temp2.Columns.Add("Value8");
            temp2.Columns.Add("Value9");
            temp2.Columns.Add("Value10");

            // Each condensing temperature becomes one grid row.
            foreach (var tc in tcValues) {
                double tCond = tc;
                // This holds one parameter set per column temperature.
                List<CalculationParameters> tempCalculations = new List<CalculationParameters>();

                // Parameter sets are added in ToValues order, matching the header columns.
                foreach (var to in toValues) {
                    double tEva = to;

                    // RotationSpeed is set instead of any frequency or voltage, and Tle is not
                    // set. The remaining fields match the other table methods.
                    var calculationParam = new CalculationParameters() {
                        AppHost = AppHost.Host.Current,
                        Compressor = args.Article,
                        CapacityData = args.CapactiyData,
                        Motor = args.Article.DefaultVapMotor,
                        RefrigerantAshrae = args.Values.GetValue("Ashrae", string.Empty),
                        RotationSpeed = ConvertHelper.ToDouble(args.Values.GetValue("ValueRotationSpeed")),
                        To = tEva,
                        Tc = tCond,
                        Tv1 = ConvertHelper.ToDouble(args.Values.GetValue("ValueTv1")),
                        Dtc2u = ConvertHelper.ToDouble(args.Values.GetValue("ValueDtc2u")),
                        Dto2h = ConvertHelper.ToDouble(args.Values.GetValue("ValueDto2h")),
                        IsDto2h100P = args.Values.GetValue("IsDto2h100P", true),
                        IsSuctionGasTemp = args.Values.GetValue("IsSuctionGasTemp", true)
                    };

                    // The row's list is complete once every column temperature has a parameter
                    // set.
                    tempCalculations.Add(calculationParam);
                }

                // A single item type serves every article in this method.
                PerformanceDataOpenListItem item = new PerformanceDataOpenListItem(tempCalculations.ToArray());

                // The row is added, then filled by name from the item.
                DataRow row = temp2.Rows.Add();
                row["RowHeader1"] = item.RowHead1;
                row["RowHeader2"] = item.RowHead2;
                row["Value1"] = item.Value1;
                row["Value2"] = item.Value2;
                row["Value3"] = item.Value3;
                row["Value4"] = item.Value4;
                row["Value5"] = item.Value5;
                row["Value6"] = item.Value6;
                row["Value7"] = item.Value7;
                row["Value8"] = item.Value8;
                row["Value9"] = item.Value9;
                row["Value10"] = item.Value10;
            }

            // The grid is added as the part's second source.
            templatePart.DataSources.Add(
                new PrintTemplateDatasource(temp2, PrintTemplateDatasourceType.List));
            #endregion

            // The part is appended once both sources are in place.
            args.Template.Parts.Add(templatePart);
        }

        /// <summary>
        /// Turns the user's temperature-unit setting into display text. The setting string is
        /// parsed as a member name of Unit, and GetEnumDescription returns that member's
        /// description. The value is recomputed on every read, so a changed setting shows up on the
        /// next call. Enum.Parse throws when the setting is null or names no member of Unit.
        /// </summary>
        private static string displayUserTemperatureUnit {
            get {
                return Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(
                    (Unit)Enum.Parse(typeof(Unit), AppHost.Host.Current.Settings.UserTemperatureUnit));
            }
        }
    }
}
