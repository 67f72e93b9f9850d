/*
 * Gives default operating values for an article, chosen from its category flags. Each method tests
 * the flags in a fixed order and returns the first match, so for an article with several flags the
 * earlier test wins.
 */
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Calculation.Specifications
{
    public static class Defaults
    {
        /// <summary>
        /// CO2T, HgR410a and Hc articles get -10, the next group -35, and Hgz and SHGZ articles
        /// -50. Any article without a matching flag falls through to 5.
        /// </summary>
        public static double GetTo(Article article)
        {
            if (article.IsCO2TArticle || article.IsHgR410aArticle || article.IsHcArticle)
            {
                return -10;
            }
            if (article.IsHAArticle || article.IsDhaArticle || article.IsShaArticle || article.IsCO2Article ||
                article.IsFK_TKArticle)
            {
                return -35;
            }
            if (article.IsHgzArticle || article.IsSHGZArticle)
            {
                return -50;
            }

            return 5; // HFC & Co.
        }

        /// <summary>
        /// CO2T is tested before CO2, so an article with both flags gets -999, not -5.
        /// </summary>
        public static double GetTc(Article article)
        {
            if (article.IsCO2TArticle)
            {
                return -999;
            }
            if (article.IsCO2Article)
            {
                return -5;
            }
            if (article.IsHAArticle || article.IsDhaArticle || article.IsShaArticle || article.IsHgzArticle ||
                article.IsFK_TKArticle || article.IsSHGZArticle)
            {
                return 40;
            }
            if (article.IsHcArticle)
            {
                return 45;
            }

            return 50;
        }

        public static double GetTle(Article article)
        {
            return 32;
        }

        /// <summary>
        /// Only CO2T articles get 90; every other article gets -999.
        /// </summary>
        public static double GetPhd(Article article)
        {
            if (article.IsCO2TArticle)
            {
                return 90;
            }
            return -999;
        }

        public static double GetDtc2u(Article article)
        {
            return 0;
        }

        /// <summary>
        /// Returns 50 for articles without IsFArticle and 1450 for those with it.
        /// </summary>
        public static double GetFrequency(Article article)
        {
            if (!article.IsFArticle)
            {
                return 50;
            }
            return 1450;
        }

        /// <summary>
        /// Voltage scales linearly up to 50 and is capped at 400 above it. Example: 25 gives 200,
        /// while 60, or the 1450 from GetFrequency, gives 400.
        /// </summary>
        public static double GetVoltage(Article article, double frequency)
        {
            var factor = frequency / 50;
            return factor > 1 ? 400 : 400 * factor;
        }

        public static double GetRotationSpeed(Article article)
        {
            return 1450;
        }

        public static double GetTga(Article article)
        {
            return 35;
        }

        public static double GetDto2h(Article article)
        {
            return 5;
        }

        /// <summary>
        /// CO2 and CO2T articles map to R744 before any other check, and articles matching no flag
        /// get R134a.
        /// </summary>
        public static string GetAshrea(Article article)
        {
            if (article.IsCO2Article || article.IsCO2TArticle)
            {
                return "R744";
            }
            if (article.IsHgR407cArticle)
            {
                return "R407C";
            }
            if (article.IsHgR410aArticle)
            {
                return "R410A";
            }
            if (article.IsNH3Article)
            {
                return "R717";
            }
            if (article.IsHAArticle || article.IsShaArticle || article.IsDhaArticle || article.IsFK_TKArticle)
            {
                return "R404A";
            }
            if (article.IsHgzArticle)
            {
                return "R22";
            }
            return "R134a";
        }
    }
}
