/*
 * Collects footnote blocks for a host and numbers the text footnotes. AddFootnote with a block or
 * a resource id reuses the index of an equal block already present. Otherwise it numbers the new
 * block after the stored blocks that have no image URL. The image overloads build a block, attach
 * the URL and append it without numbering or a duplicate check.
 */
using System.Collections.Generic;
using System.Linq;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;

namespace Caldedex.Vap.Runtime.BLL.Collections
{
    public class FootnoteTextBlockCollection : List<FootnoteTextBlock>
    {
        private readonly IVapHost _appHost;

        public FootnoteTextBlockCollection(IVapHost appHost)
        {
            _appHost = appHost;
        }

        public int AddFootnote(FootnoteTextBlock ftb)
        {
            foreach (var item in this)
            {
                if (item.Equals(ftb))
                {
                    ftb.Index = item.Index;
                    return ftb.Index;
                }
            }

            // Example: with two text blocks and one image block stored, the new block gets index
            // 3.
            ftb.Index = this.Count(item => item.ImageUrl == null) + 1;
            Add(ftb);
            return ftb.Index;
        }

        public int AddFootnote(string resManID)
        {
            FootnoteTextBlock ftb = new FootnoteTextBlock(_appHost);
            ftb.BuildFromResManId(resManID);
            return AddFootnote(ftb);
        }

        public void AddFootnote(string resManID, string imageUrl)
        {
            FootnoteTextBlock ftb = new FootnoteTextBlock(_appHost);
            ftb.BuildFromResManId(resManID);
            ftb.ImageUrl = imageUrl;
            Add(ftb);
        }

        public void AddFootnote(LegendText legendText, string imageUrl)
        {
            FootnoteTextBlock ftb = new FootnoteTextBlock(_appHost);
            ftb.BuildFromLegendText(legendText);
            ftb.ImageUrl = imageUrl;
            Add(ftb);
        }
    }
}
