/*
 * Maps culture names to a font family and weight, where each family is loaded from a font folder
 * in a Resources assembly through a pack URI.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ImageDebuggerResource
{
    public class CultureFont
    {
        public FontFamily FontFamily { get;  }
        public FontWeight FontWeight { get; }

        /// <summary>
        /// Private by default, so instances come only from AllList.
        /// </summary>
        CultureFont(FontFamily fontFamily, FontWeight fontWeight) 
        {
            this.FontFamily = fontFamily;
            this.FontWeight = fontWeight;
        }

        public static Dictionary<string, CultureFont> AllList
        {
            get
            {
                // Each get builds a fresh dictionary and fresh FontFamily objects, so one caller's
                // changes never reach another; indexing an unlisted culture throws
                // KeyNotFoundException.
                return new Dictionary<string, CultureFont>()
                {
                    { "en-US", new CultureFont(
                        new FontFamily(new Uri("pack://application:,,,/Resources;component/Fonts/NotoSans/"), "./#Noto Sans"),
                        FontWeights.Regular) },
                    { "ja-JP" , new CultureFont(
                        new FontFamily(new Uri("pack://application:,,,/Resources;component/Fonts/NotoSansJP/"), "./#Noto Sans JP"),
                        FontWeights.Regular) },
                };
            }
        }
    }
}
