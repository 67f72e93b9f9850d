/*
 * Builds an HTML tender text for a compressor article from a PrintArgs object, taking values from
 * args.Values by key and labels from the string resources. Build appends its sections in a fixed
 * order: the proposal text, a technical data table, an operating parameters table, an optional
 * table from the GetTechnicalDataListValues delegate, scope of supply, accessories and finally a
 * notes table. One FootnoteTextBlockCollection per Build call is shared by every section, so the
 * superscript markers in the body and the closing notes list come from the same collection. Text
 * returns everything appended so far, and Dispose releases the builder.
 */
using System;
using System.Text;
using Caldedex.Vap.Resources;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.BLL.Print;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Runtime.DAL.Objects.TechnicalData;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;

namespace Caldedex.Vap.Runtime.BLL.Builder
{
	/// <summary>
	/// Keeps its markup in one StringBuilder that is never cleared, so a second Build call on the
	/// same instance appends a second document after the first.
	/// </summary>
	public class TenderTextBuilder : IDisposable
	{
		private readonly IVapHost _appHost;

		private readonly IStringResources _resMan;

		/// <summary>
		/// Holds the HTML from every Build call. It is set to null by Dispose, so Text or Build
		/// called afterwards throws a NullReferenceException.
		/// </summary>
		private StringBuilder _result = new StringBuilder();

		/// <summary>
		/// Optional hook that receives the footnote collection for the current Build, so any
		/// footnotes it adds appear in the notes list. If it is unset or returns null, that
		/// technical data table is left out.
		/// </summary>
		public Func<FootnoteTextBlockCollection, TechnicalDataValue[]> GetTechnicalDataListValues { get; set; }

		public TenderTextBuilder(IVapHost appHost)
		{
			_appHost = appHost;
			// Caches the host's resource manager, which supplies the localized labels used
			// throughout Build.
			_resMan = appHost.ResMan;
		}

		public void Build(PrintArgs args)
		{
			// Every flag has a default for when its key is absent. Current defaults to visible,
			// and all the other flags default to off.
			bool isCurrentVisible = args.Values.GetValue("IsCurrentVisible", defaultValue: true);
			bool isDuplexCompressor = args.Values.GetValue("IsDuplexCompressor", defaultValue: false);
			bool isOpenCompressor = args.Values.GetValue("IsOpenCompressor", defaultValue: false);
			bool isTranscriticalCompressor = args.Values.GetValue("IsTranscriticalCompressor", defaultValue: false);
			bool isTranscriticalCalculation = args.Values.GetValue("IsTranscriticalCalculation", defaultValue: false);
			bool isSuctionGasTemp = args.Values.GetValue("IsSuctionGasTemp", defaultValue: false);
			bool isTwoStageCompressor = args.Values.GetValue("IsTwoStageCompressor", defaultValue: false);
			bool showFootnotePowerConsumption = args.Values.GetValue("ShowFootnoteLeistungsaufname", defaultValue: false);
			bool showFootnoteCurrent = args.Values.GetValue("ShowFootnoteCurrent", defaultValue: false);
			bool isShAggregat = args.Values.GetValue("IsShAggregat", defaultValue: false);
			// Defaults to air conditioning. Only HeatPump changes output, swapping cooling
			// capacity (Q_o) for heating capacity (Q_c).
			ArticleUsage usage = args.Values.GetValue("Usage", ArticleUsage.AirConditioning);
			bool showFootnoteSuctionGasOverheat = args.Values.GetValue("ShowFootnoteSuctionGasOverheat", defaultValue: false);
			if (args.Article.ProposalText != null)
			{
				// Always uses the English ("en") text of the proposal, whatever the resource
				// language is.
				_result.AppendFormat("<p>{0}</p>", args.Article.ProposalText.TextMl.GetString("en"));
			}
			// Built fresh on each Build call. Each AddFootnote call returns the marker that is
			// written inside the superscript.
			FootnoteTextBlockCollection footnoteTextBlockCollection = new FootnoteTextBlockCollection(_appHost);
			_result.AppendFormat("<h4>{0}</h4>", _resMan["Vap.Product.TechnicalData"]);
			// The compressor title goes in as raw markup between the heading and the table, with
			// no wrapping element.
			_result.Append(args.Values["CompressorTitle"]);
			_result.Append("<table cellpadding=0 border=0>");
			// The duplex layout is a grid with a header row, one row for each of the two
			// compressors and a sum row. Its columns are label, frequency, capacity, Q_o', power
			// and, optionally, current.
			if (isDuplexCompressor)
			{
				_result.Append("\r\n                    <colgroup>\r\n                        <col width=100 />\r\n                        <col width=60 />\r\n                        <col width=60 />\r\n                        <col width=60 />\r\n                        <col width=60 />\r\n                        <col width=60 />\r\n                        <col width=60 />\r\n                    </colgroup>");
				// No format arguments are passed. The heat pump variant differs only in the third
				// header, Q_c instead of Q_o.
				_result.AppendFormat((usage != ArticleUsage.HeatPump) ? "<tr><td align=left width=100></td><td>f</td><td>Q<sub>o</sub></td><td>Q<sub>o</sub>'</td><td>P</td>" : "<tr><td align=left width=100></td><td>f</td><td>Q<sub>c</sub></td><td>Q<sub>o</sub>'</td><td>P</td>");
				// The current column is tested again on every data row below, so the header and
				// the rows keep the same number of cells.
				if (isCurrentVisible)
				{
					if (showFootnoteCurrent)
					{
						_result.AppendFormat("<td>I <sup>{0})</sup></td>", footnoteTextBlockCollection.AddFootnote("Vap.Product.FootnoteStromaufnahme"));
					}
					else
					{
						_result.Append("<td>I</td>");
					}
				}
				_result.Append("</tr>");
				// The compressor label gets the digit 1 appended, for example "Compressor 1". The
				// Qo1di and Qo1da values use the di and da units for the two capacity columns.
				_result.AppendFormat("<tr><td align=left width=100 nowrap=nowrap>{0} 1</td><td nowrap=nowrap>{1} Hz</td><td nowrap=nowrap>{2} {3}</td><td nowrap=nowrap>{4} {5}</td><td nowrap=nowrap>{6} {7}</td>", _resMan["Vap.General.Compressor"], args.Values["ValueFrequency1"], args.Values["ValueQo1di"], args.Values["UnitQodi"], args.Values["ValueQo1da"], args.Values["UnitQoda"], args.Values["ValuePe1"], args.Values["UnitPe"]);
				if (isCurrentVisible)
				{
					_result.AppendFormat("<td>{0} {1}</td>", args.Values["ValueI1"], args.Values["UnitI"]);
				}
				_result.Append("</tr>");
				_result.AppendFormat("<tr><td align=left width=100 nowrap=nowrap>{0} 2</td><td nowrap=nowrap>{1} Hz</td><td nowrap=nowrap>{2} {3}</td><td nowrap=nowrap>{4} {5}</td><td nowrap=nowrap>{6} {7}</td>", _resMan["Vap.General.Compressor"], args.Values["ValueFrequency2"], args.Values["ValueQo2di"], args.Values["UnitQodi"], args.Values["ValueQo2da"], args.Values["UnitQoda"], args.Values["ValuePe2"], args.Values["UnitPe"]);
				if (isCurrentVisible)
				{
					_result.AppendFormat("<td>{0} {1}</td>", args.Values["ValueI2"], args.Values["UnitI"]);
				}
				_result.Append("</tr>");
				// The sum row leaves the frequency cell empty and shows the total values.
				_result.AppendFormat("<tr><td align=left width=100 nowrap=nowrap>{0}</td><td nowrap=nowrap></td><td nowrap=nowrap>{1} {2}</td><td nowrap=nowrap>{3} {4}</td><td nowrap=nowrap>{5} {6}</td>", _resMan["Vap.Product.Sum"], args.Values["ValueQoTotaldi"], args.Values["UnitQodi"], args.Values["ValueQoTotalda"], args.Values["UnitQoda"], args.Values["ValuePeTotal"], args.Values["UnitPe"]);
				if (isCurrentVisible)
				{
					_result.AppendFormat("<td>{0} {1}</td>", args.Values["ValueITotal"], args.Values["UnitI"]);
				}
				_result.Append("</tr>");
			}
			else
			{
				// The single-compressor layout is a two-column list of labels and values.
				_result.Append("<colgroup><col width=250></colgroup>");
				if (usage == ArticleUsage.HeatPump)
				{
					_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1}</td></tr>", _resMan["Vap.General.Usage"], _resMan["Vap.General.UsageHeatPump"]);
					// The heat pump variant shows heating capacity from ValueQc instead of the
					// total cooling capacity.
					_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.Heizleistung"], args.Values["ValueQc"], args.Values["UnitQc"]);
				}
				else
				{
					_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1}</td></tr>", _resMan["Vap.General.Usage"], _resMan["Vap.General.UsageAirCondition"]);
					_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.Verdichterkälteleistung"], args.Values["ValueQoTotaldi"], args.Values["UnitQodi"]);
				}
				// An open compressor shows its total power as drive power with no footnote.
				// Otherwise it is shown as power consumption, with a footnote marker when
				// requested.
				if (isOpenCompressor)
				{
					_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.DrivePower"], args.Values["ValuePeTotal"], args.Values["UnitPe"]);
				}
				else if (showFootnotePowerConsumption)
				{
					_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2} <sup>{3})</sup></td></tr>", _resMan["Vap.General.Leistungsaufname"], args.Values["ValuePeTotal"], args.Values["UnitPe"], footnoteTextBlockCollection.AddFootnote("Vap.Product.FootnoteLeistungsaufname"));
				}
				else
				{
					_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.Leistungsaufname"], args.Values["ValuePeTotal"], args.Values["UnitPe"]);
				}
				// For an open compressor a torque row takes the place of the current row. The
				// current row appears only when current is visible.
				if (isOpenCompressor)
				{
					_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.Torque"], args.Values["ValueM"], args.Values["UnitM"]);
				}
				else if (isCurrentVisible)
				{
					if (showFootnoteCurrent)
					{
						_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2} <sup>{3})</sup></td></tr>", args.Values["TitleI"], args.Values["ValueITotal"], args.Values["UnitI"], footnoteTextBlockCollection.AddFootnote("Vap.Product.FootnoteStromaufnahme"));
					}
					else
					{
						_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", args.Values["TitleI"], args.Values["ValueITotal"], args.Values["UnitI"]);
					}
				}
				_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.Massenstrom"], args.Values["ValuemR"], args.Values["UnitmR"]);
			}
			_result.Append("</table>");
			_result.AppendFormat("<br/>{0}:", _resMan["Vap.TenderText.OperationParams"]);
			_result.Append("<table cellpadding=0 border=0>");
			_result.Append("<colgroup><col width=250></colgroup>");
			_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1}</td></tr>", _resMan["Vap.General.Refrigerant"], args.Values["DisplayAshrae"]);
			_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1}</td></tr>", _resMan["Vap.General.ReferenceTemperature.Title"], args.Values["DisplayValueReferenceTemperature"]);
			_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.EvaporationTemperature"], args.Values["DisplayValueTo"], args.Values["UnitTo"]);
			// High pressure and gas cooler outlet temperature replace the condensing temperature
			// only when both transcritical flags are set.
			if (isTranscriticalCompressor && isTranscriticalCalculation)
			{
				_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.HighPressure"], args.Values["DisplayValuePhd"], args.Values["UnitPhd"]);
				_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.Gaskühleraustrittstemp"], args.Values["ValueTga"], args.Values["UnitTga"]);
			}
			else
			{
				_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.CondensingTemperature"], args.Values["DisplayValueTc"], args.Values["UnitTc"]);
			}
			if (isShAggregat)
			{
				_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.Lufteintrittstemperatur"], args.Values["ValueTle"], args.Values["UnitTle"]);
			}
			// An open compressor shows rotation speed instead of frequency and voltage. In the
			// duplex case the frequency row is skipped because the grid above already lists a
			// frequency for each compressor.
			if (isOpenCompressor)
			{
				_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.RotationSpeed"], args.Values["ValueRotationSpeed"], args.Values["UnitRotationSpeed"]);
			}
			else
			{
				if (!isDuplexCompressor)
				{
					_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} Hz</td></tr>", args.Values["TitleFrequency"], args.Values["ValueFrequency1"]);
				}
				_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} V</td></tr>", _resMan["Vap.General.Voltage"], args.Values["ValueVoltage1"]);
			}
			// The label depends on isSuctionGasTemp. The fourth placeholder is an empty string
			// unless the footnote is requested, so no empty superscript is written.
			_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2} {3}</td></tr>", isSuctionGasTemp ? _resMan["Vap.General.SuctionGasTemperature"] : _resMan["Vap.General.SuctionGasOverheat"], args.Values["DisplayValueTv1"], args.Values["UnitTv1"], showFootnoteSuctionGasOverheat ? $"<sup>{footnoteTextBlockCollection.AddFootnote("Vap.General.ReferenceTemperature.MediumTemperature.FootnoteDtv1h")})</sup>" : string.Empty);
			_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", _resMan["Vap.General.Subcooling"], args.Values["DisplayValueDtc2u"], args.Values["UnitDtc2u"]);
			_result.Append("</table>");
			// Invoked only here, after the footnotes of the tables above have already been added
			// to the shared collection.
			TechnicalDataValue[] technicalDataValues = GetTechnicalDataListValues?.Invoke(footnoteTextBlockCollection);
			if (technicalDataValues != null)
			{
				_result.Append("<table cellpadding=0 border=0>");
				_result.Append("<colgroup><col width=250></colgroup>");
				foreach (TechnicalDataValue technicalDataValue in technicalDataValues)
				{
					// Registering the footnote and showing its marker depend on two separate
					// properties: FootnoteID controls the registration, and HasFootnote controls
					// the marker.
					if (technicalDataValue.FootnoteID > 0)
					{
						footnoteTextBlockCollection.AddFootnote(technicalDataValue.Footnote);
					}
					if (technicalDataValue.HasFootnote)
					{
						// Greek character replacement is applied to the title and the value but
						// not to the unit.
						_result.AppendFormat("<tr><td align=left width=300>{0} <sup>{1})</sup></td><td>{2} {3}</td></tr>", ApplicationHelper.ReplaceGreekChars(technicalDataValue.TechnicalDataDescription.Title), technicalDataValue.FootnoteIndex, ApplicationHelper.ReplaceGreekChars(technicalDataValue.Value), technicalDataValue.TechnicalDataDescription.Unit);
					}
					else
					{
						_result.AppendFormat("<tr><td align=left width=300>{0}</td><td>{1} {2}</td></tr>", ApplicationHelper.ReplaceGreekChars(technicalDataValue.TechnicalDataDescription.Title), ApplicationHelper.ReplaceGreekChars(technicalDataValue.Value), technicalDataValue.TechnicalDataDescription.Unit);
					}
				}
				_result.Append("</table>");
			}
			// A null collection omits the whole section. A non-null but empty collection still
			// writes the heading with no entries.
			if (args.Article.ShipmentVolumes != null)
			{
				_result.AppendFormat("<h4>{0}</h4>", _resMan["Vap.General.ScopeOfSupply"]);
				foreach (ShipmentVolume shipmentVolume in args.Article.ShipmentVolumes)
				{
					if (shipmentVolume.FootnoteID > 0)
					{
						footnoteTextBlockCollection.AddFootnote(shipmentVolume.Footnote);
						// The marker is read from the footnote's Index property after the footnote
						// has been added to the collection.
						_result.AppendFormat("<p>{0} <sup>{1})</sup></p>", shipmentVolume.ShipmentVolumeTextBlock.Text, shipmentVolume.Footnote.Index);
					}
					else
					{
						_result.AppendFormat("<p>{0}</p>", shipmentVolume.ShipmentVolumeTextBlock.Text);
					}
				}
			}
			if (args.Article.Accessories != null)
			{
				_result.AppendFormat("<h4>{0}</h4>", _resMan["Vap.General.Accessory"]);
				foreach (Accessory accessory in args.Article.Accessories)
				{
					if (accessory.FootnoteID > 0)
					{
						footnoteTextBlockCollection.AddFootnote(accessory.Footnote);
						// Follows the same rules as the scope of supply entries: a footnote is
						// added only when FootnoteID is positive, and its Index is then printed.
						_result.AppendFormat("<p>{0} <sup>{1})</sup></p>", accessory.AccessoryTextBlock.Text, accessory.Footnote.Index);
					}
					else
					{
						_result.AppendFormat("<p>{0}</p>", accessory.AccessoryTextBlock.Text);
					}
				}
			}
			// The notes section appears only when at least one footnote was added anywhere above.
			// It lists each entry's index and text in the order the collection enumerates them.
			if (footnoteTextBlockCollection.Count > 0)
			{
				_result.AppendFormat("<h5>{0}</h5>", _resMan["Vap.Print.Notes"]);
				_result.Append("<table cellpadding=0 border=0>");
				_result.Append("<colgroup><col width=30></colgroup>");
				foreach (FootnoteTextBlock item in footnoteTextBlockCollection)
				{
					_result.AppendFormat("<tr><td align=left valign=top width=30><sup>{0})</sup></td><td>{1}</td></tr>", item.Index, item.Text);
				}
				_result.Append("</table>");
			}
		}

		/// <summary>
		/// Returns all markup from every Build call so far, or an empty string if Build was never
		/// called.
		/// </summary>
		public string Text => _result.ToString();

		public void Dispose()
		{
			_result = null;
		}
	}
}
