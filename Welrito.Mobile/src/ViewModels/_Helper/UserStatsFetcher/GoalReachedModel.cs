/*
 * Immutable pairing of a date with a bool flag: the constructor sets both once, and they are
 * read-only afterwards.
 */
using System;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels._Helper.UserStatsFetcher {
    public class GoalReachedModel {
        public DateTime Date { get; }
        public bool Value { get; }

        public GoalReachedModel(DateTime date, bool value) {
            Date = date;
            Value = value;
        }
    }
}
