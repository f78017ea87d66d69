/*
 * Applies per-control text and visibility settings to Xamarin.Forms controls. The settings come
 * from one shared static dictionary of UIValues, keyed by each control's AutomationId. Callers
 * fill SelectedValues first, then call a Switch method for each control. When the loadDefault
 * argument is true, the dictionary is bypassed and the supplied default text or items are used
 * instead. The LoadDefault property is only stored here; the Switch methods read their own
 * argument.
 */
using System;
using System.Collections.Generic;
using Welrito.Mobile.Model;
using Xamarin.Forms;

namespace Welrito.Mobile.Helper
{
    public class UIOps
    {
        /// <summary>
        /// This map is shared by every caller for as long as the process runs, and assigning
        /// SelectedValues replaces the whole map.
        /// </summary>
        private static Dictionary<string, UIValues> _selectedVals = new Dictionary<string, UIValues>();
        private static bool _loadDefault = false;
        public static bool LoadDefault
        {
            get
            {
                return _loadDefault;
            }
            set
            {
                _loadDefault = value;
            }
        }
        public static Dictionary<string, UIValues> SelectedValues
        {
            get
            {
                return _selectedVals;
            }
            set
            {
                _selectedVals = value;
            }
        }
        public static void SwitchLabel(Boolean loadDefault, Label lab, string defaultext)
        {
            if (loadDefault)
            {
                lab.Text = defaultext;
            }
            else
            {
                // The control's AutomationId must be a key in the map, or the indexer throws
                // KeyNotFoundException. Visible works as a flag: exactly 1 shows the control, and
                // any other number hides it.
                UIValues value = _selectedVals[lab.AutomationId];
                lab.Text = value.Label;
                if (value.Visible == 1)
                {
                    lab.IsVisible = true;
                }
                else
                {
                    lab.IsVisible = false;
                }
            }
        }
        public static void SwitchEntry(Boolean loadDefault, Entry ent, string defaultext)
        {
            if (loadDefault)
            {
                ent.Text = defaultext;
            }
            else
            {
                UIValues value = _selectedVals[ent.AutomationId];
                // The entry is prefilled with the stored Label text.
                ent.Text = value.Label;
                if (value.Visible == 1)
                {
                    ent.IsVisible = true;
                }
                else
                {
                    ent.IsVisible = false;
                }
            }
        }
        public static void SwitchPicker(Boolean loadDefault, Picker picker, List<String> defaultvals)
        {
            if (loadDefault)
            {
                // Items are appended, not replaced, so each repeated call adds the defaults again.
                foreach (String i in defaultvals)
                {
                    picker.Items.Add(i);
                }
            }
            else
            {
                UIValues value = _selectedVals[picker.AutomationId];
                if (value.Visible == 1)
                {
                    // Label holds the picker items separated by semicolons, so "Yes;No" adds two
                    // items. They are appended to any items already present.
                    foreach (String i in value.Label.Split(';'))
                    {
                        picker.Items.Add(i);
                        picker.IsVisible = true;
                    }
                }
                else
                {
                    picker.IsVisible = false;
                }
            }
        }
    }
}
