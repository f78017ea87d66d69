/*
 * The explanation entry chosen when any page has a video URL; it differs from its base only in the
 * LearnPathVideoName title.
 */
using System;
using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.LearnPath.Explanations
{
    public class VideoExplanationModel : ExplanationModel
    {
        public VideoExplanationModel(ClientExplanation explanation, Guid currentInstrumentGroupId) : base(
            explanation,
            currentInstrumentGroupId)
        {
            Title = ResxHelper.Localize("LearnPathVideoName");
        }
    }
}
