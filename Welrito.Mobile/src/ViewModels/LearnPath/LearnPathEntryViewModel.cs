/*
 * Wraps one learn path node for display, combining server node data with local state. Name, image
 * and description come straight from the node, and lock state comes from the node's premium flag
 * and the user's premium status. Progress, current status, footer and hint flags, and the three
 * animation commands are settable and raise change notifications. Nothing here assigns the
 * commands, so they stay null until set from outside.
 */
using System;
using Prism.Mvvm;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Helper;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Welrito.Mobile.ViewModels.LearnPath
{
  public class LearnPathEntryViewModel : BindableBase
  {
    private readonly LearnPathEntryViewModel _parentNode;
    private readonly bool _isUserPremium;

    public bool IsFirstEntry { get; }

    public bool IsLastEntry { get; }

    public LearnPathNode LearnPathNode { get; }

    public Guid Id => LearnPathNode.Id;

    /// <summary>
    /// Null for an entry built without a parent.
    /// </summary>
    public Guid? ParentId => _parentNode?.Id;

    public string ImageUrl => LearnPathNode.NodeImageUrl;

    public int LessonIndex { get; }

    /// <summary>
    /// The localized title followed by a space and the index; index 3 gives the title, then " 3".
    /// </summary>
    public string LessonIndexDescription => $"{ResxHelper.Localize("LessonCampaignPathTitle")} {LessonIndex}";

    public string Title => LearnPathNode.NodeName;

    public string Description => LearnPathNode.NodeDescription;

    /// <summary>
    /// Locked only for a premium node when the user is not premium; a non-premium user on a free
    /// node, or a premium user on any node, sees it unlocked.
    /// </summary>
    public bool IsLocked => !_isUserPremium && LearnPathNode.IsPremium;

    private int _numberOfStars;
    public int NumberOfStars
    {
      get => _numberOfStars;
      set => SetProperty(ref _numberOfStars, value);
    }

    private bool _isCurrent;
    public bool IsCurrent
    {
      get => _isCurrent;
      set
      {
        // Only on an actual change are the derived IsCompleted and IsLocked re-raised, so bindings
        // re-read them.
        if (SetProperty(ref _isCurrent, value))
        {
          RaisePropertyChanged(nameof(IsCompleted));
          RaisePropertyChanged(nameof(IsLocked));
        }
      }
    }

    private bool _showNextCourseHint;
    public bool ShowNextCourseHint
    {
      get => _showNextCourseHint;
      set => SetProperty(ref _showNextCourseHint, value);
    }

    private bool _isFooter;
    public bool IsFooter
    {
      get => _isFooter;
      set => SetProperty(ref _isFooter, value);
    }

    /// <summary>
    /// Completion needs the full fraction: 0.99 is not completed, while 1.0 or more is.
    /// </summary>
    public bool IsCompleted => Percentage >= 1D;

    private double _percentage;
    public double Percentage
    {
      get => _percentage;
      set
      {
        if (SetProperty(ref _percentage, value))
        {
          RaisePropertyChanged(nameof(IsCompleted));
          RaisePropertyChanged(nameof(IsLocked));
        }
      }
    }

    private AsyncCommand<LearnPathAnimationCommandParameter> _completedLearnPathAnimationCommand;
    public AsyncCommand<LearnPathAnimationCommandParameter> CompletedLearnPathAnimationCommand
    {
      get => _completedLearnPathAnimationCommand;
      set => SetProperty(ref _completedLearnPathAnimationCommand, value);
    }

    private AsyncCommand _currentLearnPathAnimationCommand;
    public AsyncCommand CurrentLearnPathAnimationCommand
    {
      get => _currentLearnPathAnimationCommand;
      set => SetProperty(ref _currentLearnPathAnimationCommand, value);
    }

    private AsyncCommand<LearnPathEntryViewModel> _checkViewStateCommand;
    public AsyncCommand<LearnPathEntryViewModel> CheckViewStateCommand
    {
      get => _checkViewStateCommand;
      set => SetProperty(ref _checkViewStateCommand, value);
    }

    public LearnPathEntryViewModel(
      LearnPathNode learnPathNode,
      int index,
      LearnPathEntryViewModel parentNode,
      bool isUserPremium,
      bool isFirstEntry,
      bool isLastEntry)
    {
      LearnPathNode = learnPathNode;
      LessonIndex = index;
      _isUserPremium = isUserPremium;
      IsFirstEntry = isFirstEntry;
      IsLastEntry = isLastEntry;
      _parentNode = parentNode;
    }
  }
}
