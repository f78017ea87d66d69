/*
 * A learn-path lesson entry for a playable exercise. The constructor wraps the server exercise in
 * a LearnPathExerciseEntry, and that entry then supplies the medal picture and the star count.
 * SetResult pushes a web accomplishment into the wrapped entry, raises change events for the
 * derived NumberOfStars and RightSideIcon, and marks the row active and completed. Changes to
 * IsCurrent are forwarded to the wrapped entry's IsCurrentSongToPlay.
 */
using Prism.Mvvm;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NLog;
using Welrito.Mobile.Theming;
using Xamarin.Forms;

namespace Welrito.Mobile.Model.LearnPath.Exercises
{
    public class ExerciseModel : LessonEntryModel
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private ActivitiesEntryBaseModel _activitiesEntryBaseModel;

        /// <summary>
        /// Shared by every instance, this map turns the slate-gray resource colour, as hex without
        /// alpha, into white for the medal SVG. It is built once when the class is first used, so
        /// later resource changes are not picked up; without a running Application it falls back to
        /// Color.Default.
        /// </summary>
        private static readonly Dictionary<string, string> CurrentRightSideIconReplaceStringMap = new Dictionary<string, string>
        {
            { ColorHelper.ToHexWithoutAlpha(Application.Current?.Resources.GetResource<Color>("ColorSlateGray") ?? Color.Default), ColorHelper.ToHexWithoutAlpha(Color.White) }
        };

        /// <summary>
        /// This is the default exercise glyph; subclasses change only the glyph key passed in.
        /// </summary>
        public override ImageSource LeftSideIconSource => CreateLeftSideIconSource("taltatra-songexercice");

        /// <summary>
        /// The medal picture of the entry, the empty one before a result.
        /// </summary>
        public override string RightSideIcon => ActivitiesEntryBaseModel == null ? "AccomplishmentEmpty.svg" : ActivitiesEntryBaseModel.AccomplishmentPictureIdentifier;

        /// <summary>
        /// The slate-gray to white color swap only applies to the current exercise.
        /// </summary>
        public override Dictionary<string, string> RightSideIconReplaceStringMap => IsCurrent ? CurrentRightSideIconReplaceStringMap : null;

        /// <summary>
        /// Each read builds a new 24-unit font icon from the app's font and glyph resources,
        /// coloured by LeftSideIconColor, so the icon matches the current IsCurrent state.
        /// </summary>
        protected ImageSource CreateLeftSideIconSource(string glyphKey) => new FontImageSource
        {
            FontFamily = Application.Current.Resources.GetResource<string>("taltatraFont"),
            Glyph = Application.Current.Resources.GetResource<string>(glyphKey),
            Color = LeftSideIconColor,
            Size = 24
        };

        /// <summary>
        /// Exercises of an exam lesson show as exam songs.
        /// </summary>
        public bool IsExam { get; }

        public ActivitiesEntryBaseModel ActivitiesEntryBaseModel
        {
            get => _activitiesEntryBaseModel;
            private set => SetProperty(ref _activitiesEntryBaseModel, value);
        }

        public override int NumberOfStars
        {
            get
            {
                // With no wrapped entry or no accomplishment yet, the row shows zero stars.
                if (ActivitiesEntryBaseModel?.Accomplishment == null)
                {
                    return 0;
                }

                // The match ignores case, so an InternalName of "Gold" lowers to "gold" and yields
                // 3.
                switch (ActivitiesEntryBaseModel.Accomplishment.InternalName.ToLowerInvariant())
                {
                    case "bronze":
                        return 1;
                    case "silver":
                        return 2;
                    case "gold":
                        return 3;
                    default:
                        // An unknown name is logged as an error and shown as zero stars instead of
                        // throwing.
                        var message = "InternalName not recognized." +
                                $"Value is {ActivitiesEntryBaseModel.Accomplishment.InternalName}";
                        Logger.Error(new Exception(message), message);
                        return 0;
                }
            }
        }

        /// <summary>
        /// isExam is both stored here and passed on to the wrapped entry; the base constructor
        /// takes only the identity fields.
        /// </summary>
        public ExerciseModel(ClientExercise exercise, Guid currentInstrumentId, bool isExam, Guid currentInstrumentGroupId, bool isUserPremium) : base(
            exercise,
            currentInstrumentGroupId)
        {
            Title = ResxHelper.Localize("LearnPathExerciseName");
            IsExam = isExam;

            ActivitiesEntryBaseModel = new LearnPathExerciseEntry(
                currentInstrumentId,
                exercise.GeneralTrack,
                exercise.Id,
                exercise.LessonId,
                currentInstrumentGroupId,
                isUserPremium,
                isExam,
                exercise.LocalizedName);
        }

        public void SetResult(ExerciseIdWithClientAccomplishment exerciseIdWithAccomplishmentFromWeb)
        {
            // A null result or a null accomplishment leaves the entry untouched.
            if (exerciseIdWithAccomplishmentFromWeb?.Accomplishment == null) return;
            ActivitiesEntryBaseModel.SetResult(exerciseIdWithAccomplishmentFromWeb);
            RaisePropertyChanged(nameof(NumberOfStars));
            RaisePropertyChanged(nameof(RightSideIcon));
            // In this chained assignment IsCompleted is set to true first, which also fires the
            // base class's right-icon notifications, and then IsActive receives the same value.
            IsActive =
            IsCompleted = true;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == nameof(IsCurrent))
            {
                // This keeps the wrapped entry's play flag in step with the row highlight, and it
                // runs after the base handler has raised the icon events.
                ActivitiesEntryBaseModel.IsCurrentSongToPlay = IsCurrent;
            }
        }
    }
}
