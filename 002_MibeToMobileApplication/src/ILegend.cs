/*
 * Legend entry that tests whether a Wine matches it and supplies its color, text, user name, value
 * and index.
 */
using System;
using MibeTo.Mobile.Framework;
using System.Drawing;

namespace MibeTo.Mobile.Application
{
    public interface ILegend
    {
        bool Match(Wine w);
        Color GetColor();
        string GetLegend();
        string UserName { get; set; }
        string Value { get; }
        int Index { get; set; }
    }
}
