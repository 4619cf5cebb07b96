/*
 * Builds the alphabetical list of named WPF brush colours whose red, green and blue sum to between
 * 101 and 649, dropping the darkest and lightest, and fills each new list with those names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace _3DTicTacToe
{
    sealed class BrushList : List<String>
    {
        private static readonly IEnumerable<String> Brushes;

        static BrushList()
        {
            Type brushesType = typeof(System.Windows.Media.Brushes);

            var properties = brushesType.GetProperties();

            var brushConverter = new BrushConverter();

            // The query is deferred, so reflection and conversion rerun on each constructor call;
            // Black sums to 0 and White to 765, so both fail the filter.
            Brushes = 
                properties.Select(p=>p.Name)
                        .Select(
                            bname=> 
                                new 
                                {
                                    bname, 
                                    brush = brushConverter.ConvertFromString(bname) as SolidColorBrush
                                })
                        .Select( d => new { d, sum = d.brush.Color.R + d.brush.Color.G + d.brush.Color.B})
                        .Where( d => d.sum < 650 && d.sum > 100)
                        .OrderBy( d => d.d.bname)
                        .Select( d => d.d.bname);
        }

        public BrushList()
        {
            this.AddRange(Brushes);
        }
    }
}
