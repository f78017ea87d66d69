/*
 * Shows a page promoting live lessons with a partner service. It lists three fixed localized
 * reasons and opens the partner's page in the browser. InitializeAsync fills in the URL that
 * OpenForteCommand later opens. That URL comes from a cached web request, or from a hard-coded
 * address when the request fails.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using NLog;
using Prism.Commands;
using Prism.Navigation;
using Welrito.Mobile.Application;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Learning;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.ContactTeacher;

/// <summary>
/// One reason line: a bold lead-in followed by normal text.
/// </summary>
public record WhyItWork(string BoldText, string NormalText);

public class FortePageViewModel : PrismViewModelBase, IInitializeAsync
{
    private readonly IWebRequestManager _webRequestManager;
    
    private string _fortePageUrl;
    
    private ICommand _openForteCommand;
    
    public IReadOnlyList<WhyItWork> WhyItWorksItems { get; }
    
    public ICommand OpenForteCommand { get; }
    
    public FortePageViewModel(BaseServicesProvider baseServicesProvider, IWebRequestManager webRequestManager)
        : base(baseServicesProvider, LogManager.GetCurrentClassLogger())
    {
        _webRequestManager = webRequestManager;
        
        OpenForteCommand = new DelegateCommand(async () => await OpenForte());
        
        WhyItWorksItems = new[]
        {
            new WhyItWork(ResxHelper.Localize("ForteWhyContent1Bold"), ResxHelper.Localize("ForteWhyContent1")),
            new WhyItWork(ResxHelper.Localize("ForteWhyContent2Bold"), ResxHelper.Localize("ForteWhyContent2")),
            new WhyItWork(ResxHelper.Localize("ForteWhyContent3Bold"), ResxHelper.Localize("ForteWhyContent3")),
        };
    }

    public async Task InitializeAsync(INavigationParameters parameters)
    {
        try
        {
            // The result is cached under the view model's name and the "fortePageUrl" key. Any
            // exception from the fetch, or from reading its value, lands in the catch below.
            var result = await _webRequestManager.FetchCached<StringHolder>(this, 
                    (client, ct) => client.GetForteCollaborationUrlAsync(ct), nameof(FortePageViewModel), "fortePageUrl")
                .FetchAndGetOrRethrowAsync(this);

            _fortePageUrl = result.Value;
        }
        catch (Exception e)
        {
            // Any failure is logged and replaced by the fixed fallback URL, so after
            // initialization the command always has an address to open.
            Logger.Error(e,
                "failed to fetch forte collaboration url, defaulting to fallback (https://app.fortelessons.com/join?utm_source=taltatra&utm_medium=taltatra_lp&utm_campaign=live_teacher&fallback=true)");
            _fortePageUrl = "https://app.fortelessons.com/join?utm_source=taltatra&utm_medium=taltatra_lp&utm_campaign=live_teacher&fallback=true";
        }
    }
    
    private Task OpenForte()
    {
        // SystemPreferred lets the platform use an in-app browser view where it can.
        return Browser.OpenAsync(_fortePageUrl, BrowserLaunchMode.SystemPreferred);
    }
}
