/*
 * Chooses a calculation provider for an article from its type flags and gives access to
 * refrigerant property functions through a lazily created IReflib client. Callers go through
 * Current, which keeps one CalculationManager per web session, or a single static instance when
 * there is no HttpContext. The Reflib property creates the client on first use if Initialize was
 * never called. ReflibClient passes every argument unchanged to the matching Reflib32 static
 * method and returns its result.
 */
using Caldedex.Vap.Calculation.Provider;
using Caldedex.Vap.Reflib.Client;
using Caldedex.Vap.Reflib;

using Zeta.EnterpriseLibrary.Logging;
using System.Web;
using Caldedex.Runtime.DataLayer.Article;

namespace Caldedex.Vap.Calculation.Provider
{
    public class CalculationManager
    {
        /// <summary>
        /// Used only when HttpContext.Current is null; it is created on the first such access to
        /// Current and then reused by every later caller without an HttpContext.
        /// </summary>
        static CalculationManager _manager;

        /// <summary>
        /// A thin adapter: it holds no state of its own, so the results and units are whatever
        /// Reflib32 returns.
        /// </summary>
        internal class ReflibClient : IReflib
        {
            public ReflibClient()
            {
                // This runs for every new ReflibClient, so each time initializeReflibReference
                // builds a client, Reflib32 initialization runs again.
                Reflib32.Initialize(null);
            }

            public double ILK_h_V(string refrigerant, double to, double po)
            {
                return Reflib32.ILK_h_V(refrigerant, to, po);
            }

            /// <summary>
            /// Specific Volume of vaporous Refrigerant (Vaporous Volume)
            /// </summary>
            /// <param name="refrigerant"></param>
            /// <param name="to"></param>
            /// <param name="po">Pressure absolut</param>
            /// <returns></returns>
            public double ILK_V_V(string refrigerant, double to, double po)
            {
                return Reflib32.ILK_V_V(refrigerant, to, po);
            }

            /// <summary>
            /// Temperatur Boiling
            /// </summary>
            /// <param name="refrigerant"></param>
            /// <param name="p">preassure</param>
            /// <returns></returns>
            public double ILK_t_B(string refrigerant, double p)
            {
                return Reflib32.ILK_t_B(refrigerant, p);
            }

            /// <summary>
            /// Dewpoint preassure
            /// </summary>
            /// <param name="refrigerant"></param>
            /// <param name="tc"></param>
            /// <returns>Mbar absolut</returns>
            public double ILK_p_D(string refrigerant, double tc)
            {
                return Reflib32.ILK_p_D(refrigerant, tc);
            }

            /// <summary>
            /// Temperature Dewpoint
            /// </summary>
            /// <param name="refrigerant"></param>
            /// <param name="p">Bar Absolut</param>
            /// <returns></returns>
            public double ILK_t_D(string refrigerant, double p)
            {
                return Reflib32.ILK_t_D(refrigerant, p);
            }

            /// <summary>
            /// Critical pressure
            /// </summary>
            /// <param name="refrigerant"></param>
            /// <returns>MBar absolut</returns>
            public double ILK_pc(string refrigerant)
            {
                return Reflib32.ILK_pc(refrigerant);
            }

            public double ILK_h_V_v(string refrigerant, double tc2, double vc2u)
            {
                return Reflib32.ILK_h_V_v(refrigerant, tc2, vc2u);
            }

            public double ILK_V_LTP(string refrigerant, double tc2, double pHD)
            {

                return Reflib32.ILK_V_LTP(refrigerant, tc2, pHD);
            }

            public double ILK_h_L(string refrigerant, double tc2)
            {
                return Reflib32.ILK_h_L(refrigerant, tc2);
            }

            public double ILK_F_Entha(string refrigerant, double pc, double hv2)
            {
                return Reflib32.ILK_F_Entha(refrigerant, pc, hv2);
            }

        }

        /// <summary>
        /// This always replaces _client, so a second call to Initialize drops the existing client
        /// and builds a new one.
        /// </summary>
        void initializeReflibReference()
        {
            LogCentral.Current.LogInfo("ReflibClient initializing now...");
            this._client = new ReflibClient();
        }

        /// <summary>
        /// Creates the client lazily, so using Reflib before Initialize still works; after the
        /// first call the same client is returned until Initialize replaces it.
        /// </summary>
        IReflib checkGetReflibClient()
        {
            if (this._client == null)
                initializeReflibReference();
            return this._client;
        }

        public void Initialize()
        {
            initializeReflibReference();
        }

        /// <summary>
        /// The checks run top to bottom and the first match wins. For example, an article flagged
        /// both IsCO2TArticle and IsHgCo2Article gets CalculationProviderCO2T. Every call builds a
        /// new provider instance.
        /// </summary>
        public ICalculationProvider GetCalculationProvider(Article article)
        {
            if (article.IsCO2TArticle)
                return new CalculationProviderCO2T();
            if (article.IsHaCo2Article || article.IsHgCo2Article)
                return new CalculationProviderCO2();
            if (article.IsHgzArticle)
                return new CalculationProviderHGZ();
            if (article.IsDuplexArticle)
                return new CalculationProviderDHG();

            if (article.IsFArticle)
            {
                // FZ is tested before FK, and an F article that has neither flag falls back to
                // CalculationProviderF.
                if (article.IsFZArticle)
                    return new CalculationProviderFZ();
                else if (article.IsFKArticle)
                    return new CalculationProviderFK();
                else
                    return new CalculationProviderF();
            }

            if (article.IsShaLArticle || article.IsShgLArticle)
                return new CalculationProviderSHGL();
            if (article.IsHGArticle || article.IsHAArticle || article.IsShaRUArticle || article.IsShgRUArticle)
                return new CalculationProviderHG();
            // This is reached when no flag matches, so callers get null and must handle it.
            return null;
        }

        /// <summary>
        /// With an HttpContext, the manager is kept in session state under
        /// "CalculationManager.Current", so each session has its own manager and its own Reflib
        /// client. Without one, the static _manager is returned.
        /// </summary>
        public static CalculationManager Current
        {
            get
            {
                if (HttpContext.Current == null)
                {
                    if (_manager == null)
                        _manager = new CalculationManager();
                }
                else
                {
                    //get session object
                    CalculationManager manager = HttpContext.Current.Session["CalculationManager.Current"] as CalculationManager;
                    if (manager == null)
                    {
                        lock (HttpContext.Current)
                        {
                            if (manager == null)
                            {
                                // The new manager is stored in the session so that later requests
                                // in the same session reuse it instead of building another.
                                manager = new CalculationManager();

                                //save session object
                                HttpContext.Current.Session["CalculationManager.Current"] = manager;
                            }
                        }
                    }
                    return manager;
                }

                return _manager;
            }
        }
        /// <summary>
        /// Stays null until Initialize or the first Reflib access creates it.
        /// </summary>
        ReflibClient _client;
        /// <summary>
        /// reference/instance of VapReflib
        /// </summary>
        public IReflib Reflib { get { return checkGetReflibClient(); } }
    }
}
