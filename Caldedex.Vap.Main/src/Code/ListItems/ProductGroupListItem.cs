/*
 * Wraps product groups for a list view. GetItemsFromMenuStructureItem turns each group and sizes
 * pair of a menu node into one item that carries its size items. Descriptions, column caption and
 * the small image are resolved each time they are read, and HasImage and Image check the image
 * folder on every access without caching.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using Caldedex.Vap.Runtime.DAL.Objects.ProductGroup;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.Helper;
using Caldedex.Vap.Main.Code.Localization;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using MenuStructureItem = Caldedex.Vap.Runtime.BLL.MenuStructure.StructureItem;
using Zeta.EnterpriseLibrary.Common.IO;

namespace Caldedex.Vap.Main.Code.ListItems
{
    /// <summary>
    /// 产品组列表项
    /// </summary>
    public class ProductGroupListItem : ListItemBase<ProductGroupListItem, ProductGroup>
    {
        /// <summary>
        /// 描述
        /// </summary>
        /// <value>The description.</value>
        public TextLocalizationMlValue Description
        {
            get
            {
                // The test is on DescriptionShort, but the text wrapped is the multilingual
                // DescriptionShortMl. A null or empty short text falls back to the long
                // multilingual description.
                if (string.IsNullOrEmpty(Item.DescriptionShort))
                    return new TextLocalizationMlValue(Item.DescriptionLongMl);
                else
                    return new TextLocalizationMlValue(Item.DescriptionShortMl);
            }
        }

        /// <summary>
        /// 尺寸栏标题
        /// </summary>
        /// <value>The _sizes column caption.</value>
        public TextLocalizationMlValue SizesColumnCaption
        {
            get { return new TextLocalizationMlValue(Item.ColumnCaptionMl); }
        }

        /// <summary>
        /// 获取或设置大小
        /// </summary>
        /// <value>The sizes.</value>
        public ArticleSizeListItem[] Sizes { get; set; }

        /// <summary>
        /// 是否有图片
        /// </summary>
        /// <value><c>true</c> if this instance has image; otherwise, <c>false</c>.</value>
        public bool HasImage
        {
            get
            {
                var fileName = PathHelper.Combine(AppHost.Host.Current.Settings.ProductGroupImagesPath, Item.ImageSmallFilename);

                // Combines the configured image folder with the group's small image file name; a
                // missing file makes Image return null.
                return File.Exists(fileName);
            }
        }

        /// <summary>
        /// 获取图像
        /// </summary>
        /// <value>The image.</value>
        public BitmapSource Image
        {
            get
            {
                if (HasImage)
                {
                    var fileName = PathHelper.Combine(AppHost.Host.Current.Settings.ProductGroupImagesPath, Item.ImageSmallFilename);

                    // The file is loaded into a System.Drawing bitmap and converted to a WPF
                    // BitmapSource through the helper.
                    return ImageHelper.GetBitmapSource(new System.Drawing.Bitmap(fileName));
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 获取通过菜单结构项目
        /// </summary>
        /// <param name="menuStructureItem">菜单结构项目.</param>
        /// <returns>返回产品组列表项数组</returns>
        public static IEnumerable GetItemsFromMenuStructureItem(MenuStructureItem menuStructureItem)
        {
            List<ProductGroupListItem> items = new List<ProductGroupListItem>();

            // With no group sizes the method still returns an empty array, not null.
            if (menuStructureItem.GroupSizes != null)
            {
                ProductGroupListItem item;

                foreach (MenuStructureItem.ProductGroupSizesPair gsPair in menuStructureItem.GroupSizes)
                {
                    // Sizes are built per pair with the same menu node passed along, so each size
                    // item knows the menu context it came from.
                    item = new ProductGroupListItem { Item = gsPair.Group, Sizes = ArticleSizeListItem.GetItems(gsPair.Sizes, menuStructureItem) };
                    items.Add(item);
                }
            }

            // An array is returned even though the declared type is only IEnumerable.
            return items.ToArray();
        }

        /// <summary>
        /// 调用属性改变事件
        /// </summary>
        protected override void invokePropertyChanged()
        {
            // all needs update
            invokePropertyChanged("SizesColumnCaption");
            // Only the two localized texts raise change notifications here; Sizes, HasImage and
            // Image do not.
            invokePropertyChanged("Description");
        }
    }
}
