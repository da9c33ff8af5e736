/*
 * Event data carrying a filter string and the Kolumna it applies to.
 */
using System;
using CustomGrid;

namespace CustomGrid
{
    public class WybierzFiltrEventArgs : EventArgs
    {
        public string Filtr { get; set; }
        public Kolumna Kolumna { get; set; }
    }

}
