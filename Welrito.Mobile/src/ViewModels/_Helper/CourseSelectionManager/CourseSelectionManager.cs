/*
 * Decides which learning course applies to the current instrument group and remembers the user's
 * choice for it. Each supported group maps to a fixed course list and a cutoff date. The group
 * name is read from the current instrument helper on every call, and it both selects the config
 * and forms the storage key. GetSelectedCourseAsync reads through an in-memory dictionary, then
 * local storage, then a computed default. NotifyCourseSelected writes both layers and then
 * publishes CourseSelectionChangedEvent. ClearAsync forgets the remembered choices, and
 * ShowLegacyCourse compares the user's creation time with the group's cutoff.
 */
using Prism;
using Prism.Ioc;
using Welrito.Common;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Welrito.Mobile.ViewModels._Helper.CourseSelectionManager
{
    public class CourseSelectionManager : ICourseSelectionManager, IClearable
    {
        /// <summary>
        /// Static initializers run once, so these headlines and descriptions are localized in the
        /// language active when the type is first used. PrismApplicationBase.Current must already
        /// be set at that point for the fa-book glyph lookup. Courses are listed easiest first
        /// because GetPreselectedCourse takes element 0 as the default.
        /// </summary>
        private static readonly CourseSelectionConfig TrumpetConfig = new CourseSelectionConfig
        {
            InstrumentGroupInternalName = "Trumpet",
            ShowLegacyCourseForUsersCreatedUntil = new DateTime(2021, 04, 19, 0, 0, 0, DateTimeKind.Utc),
            Courses = new List<CourseModel>
            {
                new CourseModel
                {
                    // Every config reuses the same marker strings, so a marker names a difficulty
                    // tier, not a group. The theory entry sets IconGlyph and no LevelNumber.
                    Marker = "1-easy-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerTrumpetCourse1Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerTrumpetCourse1Description"),
                    LevelNumber = 1,
                    Color = ColorLoader.ColorLightGreen.FormsColor
                },
                new CourseModel
                {
                    Marker = "2-medium-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerTrumpetCourse2Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerTrumpetCourse2Description"),
                    LevelNumber = 2,
                    Color = ColorLoader.ColorCorn.FormsColor,
                },
                new CourseModel
                {
                    Marker = "3-hard-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerTrumpetCourse3Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerTrumpetCourse3Description"),
                    LevelNumber = 3,
                    Color = ColorLoader.ColorMidLightOrange.FormsColor,
                },
                new CourseModel
                {
                    Marker = "4-expert-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerTrumpetCourse4Headline"),
                    Description =  ResxHelper.Localize("CourseSelectionManagerTrumpetCourse4Description"),
                    LevelNumber = 4,
                    Color = ColorLoader.ColorLightRed.FormsColor,
                },
                new CourseModel
                {
                    Marker = "theory",
                    Headline = ResxHelper.Localize("CourseSelectionManagerTheoryHeadline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerTheoryDescription"),
                    IconGlyph = AppResourcesExtensions.GetResource<string>(PrismApplicationBase.Current.Resources, "fa-book"),
                    Color = ColorLoader.ColorPigeonPostGray.FormsColor
                },
            }
        };

        /// <summary>
        /// Saxophone offers three levels plus theory, one level fewer than Trumpet.
        /// </summary>
        private static readonly CourseSelectionConfig SaxophoneConfig = new CourseSelectionConfig
        {
            InstrumentGroupInternalName = "Saxophone",
            ShowLegacyCourseForUsersCreatedUntil = new DateTime(2021, 07, 13, 0, 0, 0, DateTimeKind.Utc),
            Courses = new List<CourseModel>
                {
                new CourseModel
                {
                    Marker = "1-easy-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerSaxophoneCourse1Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerSaxophoneCourse1Description"),
                    LevelNumber = 1,
                    Color = ColorLoader.ColorLightGreen.FormsColor
                },
                new CourseModel
                {
                    Marker = "2-medium-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerSaxophoneCourse2Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerSaxophoneCourse2Description"),
                    LevelNumber = 2,
                    Color = ColorLoader.ColorCorn.FormsColor,
                },
                new CourseModel
                {
                    Marker = "3-hard-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerSaxophoneCourse3Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerSaxophoneCourse3Description"),
                    LevelNumber = 3,
                    Color = ColorLoader.ColorMidLightOrange.FormsColor,
                },
                new CourseModel
                {
                    Marker = "theory",
                    Headline = ResxHelper.Localize("CourseSelectionManagerTheoryHeadline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerTheoryDescription"),
                    IconGlyph = AppResourcesExtensions.GetResource<string>(PrismApplicationBase.Current.Resources, "fa-book"),
                    Color = ColorLoader.ColorPigeonPostGray.FormsColor
                },
            }
        };

        /// <summary>
        /// Flute offers only the easy and medium levels plus theory.
        /// </summary>
        private static readonly CourseSelectionConfig FluteConfig = new CourseSelectionConfig
        {
            InstrumentGroupInternalName = "Flute",
            ShowLegacyCourseForUsersCreatedUntil = new DateTime(2021, 10, 01, 0, 0, 0, DateTimeKind.Utc),
            Courses = new List<CourseModel>
            {
                new CourseModel
                {
                    Marker = "1-easy-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerFluteCourse1Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerFluteCourse1Description"),
                    LevelNumber = 1,
                    Color = ColorLoader.ColorLightGreen.FormsColor
                },
                new CourseModel
                {
                    Marker = "2-medium-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerFluteCourse2Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerFluteCourse2Description"),
                    LevelNumber = 2,
                    Color = ColorLoader.ColorCorn.FormsColor,
                },
                new CourseModel
                {
                    Marker = "theory",
                    Headline = ResxHelper.Localize("CourseSelectionManagerTheoryHeadline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerTheoryDescription"),
                    IconGlyph = AppResourcesExtensions.GetResource<string>(PrismApplicationBase.Current.Resources, "fa-book"),
                    Color = ColorLoader.ColorPigeonPostGray.FormsColor
                },
            }
        };

        /// <summary>
        /// Clarinet has the same shape as Flute: two levels plus theory.
        /// </summary>
        private static readonly CourseSelectionConfig ClarinetConfig = new CourseSelectionConfig
        {
            InstrumentGroupInternalName = "Clarinet",
            ShowLegacyCourseForUsersCreatedUntil = new DateTime(2021, 11, 19, 0, 0, 0, DateTimeKind.Utc),
            Courses = new List<CourseModel>
            {
                new CourseModel
                {
                    Marker = "1-easy-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerClarinetCourse1Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerClarinetCourse1Description"),
                    LevelNumber = 1,
                    Color = ColorLoader.ColorLightGreen.FormsColor
                },
                new CourseModel
                {
                    Marker = "2-medium-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerClarinetCourse2Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerClarinetCourse2Description"),
                    LevelNumber = 2,
                    Color = ColorLoader.ColorCorn.FormsColor,
                },
                new CourseModel
                {
                    Marker = "theory",
                    Headline = ResxHelper.Localize("CourseSelectionManagerTheoryHeadline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerTheoryDescription"),
                    IconGlyph = AppResourcesExtensions.GetResource<string>(PrismApplicationBase.Current.Resources, "fa-book"),
                    Color = ColorLoader.ColorPigeonPostGray.FormsColor
                },
            }
        };

        /// <summary>
        /// Recorder also offers two levels plus theory.
        /// </summary>
        private static readonly CourseSelectionConfig RecorderConfig = new CourseSelectionConfig
        {
            InstrumentGroupInternalName = "Recorder",
            ShowLegacyCourseForUsersCreatedUntil = new DateTime(2021, 10, 21, 0, 0, 0, DateTimeKind.Utc),
            Courses = new List<CourseModel>
            {
                new CourseModel
                {
                    Marker = "1-easy-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerRecorderCourse1Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerRecorderCourse1Description"),
                    LevelNumber = 1,
                    Color = ColorLoader.ColorLightGreen.FormsColor
                },
                new CourseModel
                {
                    Marker = "2-medium-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerRecorderCourse2Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerRecorderCourse2Description"),
                    LevelNumber = 2,
                    Color = ColorLoader.ColorCorn.FormsColor,
                },
                new CourseModel
                {
                    Marker = "theory",
                    Headline = ResxHelper.Localize("CourseSelectionManagerTheoryHeadline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerTheoryDescription"),
                    IconGlyph = AppResourcesExtensions.GetResource<string>(PrismApplicationBase.Current.Resources, "fa-book"),
                    Color = ColorLoader.ColorPigeonPostGray.FormsColor
                },
            }
        };

        /// <summary>
        /// Trombone offers a single level plus theory, so its users choose between just two
        /// entries.
        /// </summary>
        private static readonly CourseSelectionConfig TromboneConfig = new CourseSelectionConfig
        {
            InstrumentGroupInternalName = "Trombone",
            ShowLegacyCourseForUsersCreatedUntil = new DateTime(2023, 03, 14, 0, 0, 0, DateTimeKind.Utc),
            Courses = new List<CourseModel>
            {
                new CourseModel
                {
                    Marker = "1-easy-course",
                    Headline = ResxHelper.Localize("CourseSelectionManagerTromboneCourse1Headline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerTromboneCourse1Description"),
                    LevelNumber = 1,
                    Color = ColorLoader.ColorLightGreen.FormsColor
                },
                new CourseModel
                {
                    Marker = "theory",
                    Headline = ResxHelper.Localize("CourseSelectionManagerTheoryHeadline"),
                    Description = ResxHelper.Localize("CourseSelectionManagerTheoryDescription"),
                    IconGlyph = AppResourcesExtensions.GetResource<string>(PrismApplicationBase.Current.Resources, "fa-book"),
                    Color = ColorLoader.ColorPigeonPostGray.FormsColor
                },
            }
        };

        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly IMobileStorageFactory _mobileStorageFactory;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;

        /// <summary>
        /// Keyed by the exact string the instrument helper returns. The default string comparer is
        /// ordinal and case-sensitive, so "trumpet" would count as unsupported.
        /// </summary>
        private readonly IReadOnlyDictionary<string, CourseSelectionConfig> _availableConfigs;

        /// <summary>
        /// Guards the read-through in GetSelectedCourseAsync so concurrent callers do not each fill
        /// the in-memory cache for the same key.
        /// </summary>
        private readonly AsyncMutex _courseSelectionMutex = new AsyncMutex();
        /// <summary>
        /// In-memory layer over local storage, keyed by cache key, for example
        /// "ViolinSelectedCourseStorageKey". A null value is a real cached entry meaning no course
        /// is preselected. These keys are also the only storage entries ClearAsync removes.
        /// </summary>
        private readonly IDictionary<string, CourseModel> _selectedCourseModels = new Dictionary<string, CourseModel>();

        /// <summary>
        /// Violin's config is built here instead of as a static field. Its strings are therefore
        /// localized each time an instance is constructed, while the other six groups keep their
        /// first-use values.
        /// </summary>
        public CourseSelectionManager(
            IPubSubEventManager pubSubEventManager,
            IMobileStorageFactory mobileStorageFactory,
            ICurrentInstrumentHelper currentInstrumentHelper)
        {
            _pubSubEventManager = pubSubEventManager;
            _mobileStorageFactory = mobileStorageFactory;
            _currentInstrumentHelper = currentInstrumentHelper;

            _availableConfigs = new Dictionary<string, CourseSelectionConfig>()
            {
                ["Trumpet"] = TrumpetConfig,
                ["Saxophone"] = SaxophoneConfig,
                ["Flute"] = FluteConfig,
                ["Clarinet"] = ClarinetConfig,
                ["Recorder"] = RecorderConfig,
                ["Trombone"] = TromboneConfig,
                ["Violin"] = new CourseSelectionConfig
                {
                    InstrumentGroupInternalName = "Violin",
                    ShowLegacyCourseForUsersCreatedUntil = new DateTime(2021, 12, 24, 0, 0, 0, DateTimeKind.Utc),
                    Courses = new List<CourseModel>
                    {
                        new CourseModel
                        {
                            Marker = "1-easy-course",
                            Headline = ResxHelper.Localize("CourseSelectionManagerViolinCourse1Headline"),
                            Description = ResxHelper.Localize("CourseSelectionManagerViolinCourse1Description"),
                            LevelNumber = 1,
                            Color = ColorLoader.ColorLightGreen.FormsColor
                        },
                        new CourseModel
                        {
                            Marker = "2-medium-course",
                            Headline = ResxHelper.Localize("CourseSelectionManagerViolinCourse2Headline"),
                            Description = ResxHelper.Localize("CourseSelectionManagerViolinCourse2Description"),
                            LevelNumber = 2,
                            Color = ColorLoader.ColorCorn.FormsColor,
                        },
                        new CourseModel
                        {
                            Marker = "3-hard-course",
                            Headline = ResxHelper.Localize("CourseSelectionManagerViolinCourse3Headline"),
                            Description = ResxHelper.Localize("CourseSelectionManagerViolinCourse3Description"),
                            LevelNumber = 3,
                            Color = ColorLoader.ColorMidLightOrange.FormsColor,
                        },
                        new CourseModel
                        {
                            Marker = "theory",
                            Headline = ResxHelper.Localize("CourseSelectionManagerTheoryHeadline"),
                            Description = ResxHelper.Localize("CourseSelectionManagerTheoryDescription"),
                            IconGlyph = AppResourcesExtensions.GetResource<string>(PrismApplicationBase.Current.Resources, "fa-book"),
                            Color = ColorLoader.ColorPigeonPostGray.FormsColor
                        },
                    }
                }
            };
        }

        /// <summary>
        /// Returns false for a group without a config, but throws InvalidOperationException when no
        /// instrument group is current at all.
        /// </summary>
        public bool IsCourseSelectionSupported()
        {
            var instrumentGroup = GetCurrentSelectedInstrumentGroupInternalName();

            return _availableConfigs.ContainsKey(instrumentGroup);
        }

        /// <summary>
        /// Returns the list held by the config itself, so a caller that changes it changes what
        /// later callers see. Throws NotSupportedException for an unsupported group.
        /// </summary>
        public IList<CourseModel> GetAvailableCourses()
        {
            var courseSelectionConfig = GetCurrentCourseSelectionConfig();

            return courseSelectionConfig.Courses;
        }

        /// <summary>
        /// Read-through lookup in three steps: the in-memory dictionary first, then local storage,
        /// then GetPreselectedCourse. For Flute, a first call with nothing stored and a user
        /// created after the cutoff yields "1-easy-course", and that result is cached under
        /// "FluteSelectedCourseStorageKey".
        /// </summary>
        public Task<CourseModel> GetSelectedCourseAsync()
        {
            return _courseSelectionMutex.LockAsync(() =>
            {
                var cacheKey = GetCacheKey();

                if (!_selectedCourseModels.TryGetValue(cacheKey, out var selectedCourseModel))
                {
                    // A miss in memory may still find a choice saved in an earlier app session.
                    if (!_mobileStorageFactory.LocalStorage.TryGet(cacheKey, out selectedCourseModel))
                    {
                        // Reached only when neither layer has an entry. The result can be null,
                        // for example for users entitled to the legacy course.
                        selectedCourseModel = GetPreselectedCourse();
                    }

                    // Caches whatever was found, null included. Later calls then skip storage and
                    // the default calculation until NotifyCourseSelected or ClearAsync changes the
                    // entry. The computed default is not written to storage.
                    _selectedCourseModels[cacheKey] = selectedCourseModel;
                }

                return selectedCourseModel;
            });
        }

        /// <summary>
        /// Records an explicit choice for the current group and broadcasts it. This path does not
        /// take _courseSelectionMutex.
        /// </summary>
        public void NotifyCourseSelected(CourseModel courseModel)
        {
            var cacheKey = GetCacheKey();

            _selectedCourseModels[cacheKey] = courseModel;
            // Persisting the choice lets GetSelectedCourseAsync restore it after the in-memory
            // dictionary is emptied.
            _mobileStorageFactory.LocalStorage.Set(cacheKey, courseModel);

            // Publishing comes after both writes, so a handler that calls GetSelectedCourseAsync
            // already sees the new course.
            _pubSubEventManager.PublishEvent<CourseSelectionChangedEvent, CourseModel>(courseModel);
        }

        /// <summary>
        /// The cutoff is inclusive. For Trumpet, a user created exactly at midnight UTC on the
        /// cutoff day gets true, and one created a second later gets false. Throws
        /// NotSupportedException for an unsupported group.
        /// </summary>
        public bool ShowLegacyCourse()
        {
            var courseSelectionConfig = GetCurrentCourseSelectionConfig();

            return App.User.CreatedAt <= courseSelectionConfig.ShowLegacyCourseForUsersCreatedUntil;
        }

        /// <summary>
        /// Only storage keys present in _selectedCourseModels are removed, that is, groups read or
        /// selected since construction or the last clear. Choices stored for other groups stay in
        /// local storage. Unlike the other public members, this works without a current instrument
        /// group.
        /// </summary>
        public Task ClearAsync()
        {
            foreach (var cacheKey in _selectedCourseModels.Keys)
            {
                _mobileStorageFactory.LocalStorage.Remove(cacheKey);
            }

            // The dictionary is cleared after the loop because changing it while enumerating Keys
            // would throw.
            _selectedCourseModels.Clear();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Shared lookup behind GetAvailableCourses and ShowLegacyCourse. Callers must have a
        /// supported group, which IsCourseSelectionSupported can check beforehand.
        /// </summary>
        private CourseSelectionConfig GetCurrentCourseSelectionConfig()
        {
            var instrumentGroupInternalName = GetCurrentSelectedInstrumentGroupInternalName();
            if (_availableConfigs.TryGetValue(instrumentGroupInternalName, out var courseSelectionConfig))
            {
                return courseSelectionConfig;
            }

            throw new NotSupportedException("Course selection is only supported for selected instrumentgroups");
        }

        /// <summary>
        /// Picks the default course. An unsupported group gives null. A user created after the
        /// group's cutoff gets the first course, level 1 in every config. A user created on or
        /// before the cutoff gets null, so no course is preselected.
        /// </summary>
        private CourseModel GetPreselectedCourse()
        {
            // Checked first because GetAvailableCourses and ShowLegacyCourse would throw
            // NotSupportedException for an unsupported group.
            if (!IsCourseSelectionSupported())
            {
                return null;
            }

            if (!ShowLegacyCourse())
            {
                // ElementAt(0) relies on every course list being non-empty with the easiest course
                // first.
                return GetAvailableCourses().ElementAt(0);
            }

            return null;
        }

        /// <summary>
        /// Builds one key per group, for example "Trumpet" becomes
        /// "TrumpetSelectedCourseStorageKey". The same string is used for the in-memory dictionary
        /// and for local storage.
        /// </summary>
        private string GetCacheKey()
        {
            return GetCurrentSelectedInstrumentGroupInternalName() + "SelectedCourseStorageKey";
        }

        /// <summary>
        /// Every public member except ClearAsync goes through here. All of them therefore throw
        /// InvalidOperationException while the helper reports no current instrument group.
        /// </summary>
        private string GetCurrentSelectedInstrumentGroupInternalName()
        {
            var instrumentGroupInternalName = _currentInstrumentHelper.GetInstrumentGroupInternalName();
            if (instrumentGroupInternalName == null)
            {
                throw new InvalidOperationException("Something is fucked up with app flow. Current instrument group is required but null!");
            }

            return instrumentGroupInternalName;
        }
    }
}
