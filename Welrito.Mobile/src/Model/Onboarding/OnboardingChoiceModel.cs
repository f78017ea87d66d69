/*
 * A selectable onboarding option with a display name, value, glyph and ordinal, where only
 * IsSelected changes after construction and raises a notification. Equality and hashing use just
 * Name, Value and Ordinal, so neither GlyphIdentifier nor IsSelected affects whether two choices
 * match.
 */
using Prism.Mvvm;
using System;

namespace Welrito.Mobile.Model.Onboarding
{
    public class OnboardingChoiceModel : BindableBase
    {
        private bool _isSelected;

        public string Name { get; }

        public string Value { get; }

        public string GlyphIdentifier { get; }

        public int Ordinal { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// This three-argument form leaves GlyphIdentifier null.
        /// </summary>
        public OnboardingChoiceModel(string text, string value, int ordinal)
        {
            Name = text;
            Value = value;
            Ordinal = ordinal;
        }

        public OnboardingChoiceModel(string name, string value, string glyphIdentifier, int ordinal)
        {
            Name = name;
            Value = value;
            GlyphIdentifier = glyphIdentifier;
            Ordinal = ordinal;
        }

        public override bool Equals(object obj)
        {
            var otherModel = obj as OnboardingChoiceModel;
            // Only the cast is checked, not the exact type, so a subclass instance equals a base
            // instance that has the same three values.
            return otherModel != null
                && Name == otherModel.Name
                && Value == otherModel.Value
                && Ordinal == otherModel.Ordinal;
        }

        public override int GetHashCode()
        {
            // This combines the same three fields that Equals compares, so equal choices get equal
            // hashes.
            return HashCode.Combine(Name, Value, Ordinal);
        }
    }
}
