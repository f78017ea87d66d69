/*
 * Names the paint slots of StyleCache. Each value keys one cached SKPaint in the enum-keyed
 * dictionary. Combined with a suffix as "Name:suffix", a value also keys one paint in the
 * string-keyed dictionary. A slot keeps a single paint until the cache is cleared. So any element
 * that needs its own colour, width or typeface needs its own value here or a distinct suffix.
 */
namespace Welrito.Mobile.CanvasComponents.Cache
{
    public enum StyleCacheKey
    {
        Note,
        Line,
        Stem,
        EarlyLateSevere,
        EarlyLateSlight,
        Rest,
        PreBeatRest,
        Clef,
        Music,
        BeatSign,
        SystemLine,
        ButtonStroke,
        StartStopButtonText,
        CpuHint,
        TupletText,
        TupletLine,
        FeedbackLegendLine,
        FeedbackLegendText,
        FeedbackLegendTimingCircle,
        FeedbackLegendPitchCircle,
        PositionIndicatorLine,
        PositionIndicatorBallStroke,
        NoteHint,
        NoteHintShadow,
        RhythmAnnotationCorrect,
        RhythmRedBackground,
        RhythmOrangeBackground,
        BeamStyle,
        SlurStyle,
        TieStyle,
        ButtonTickBackgroundStyle,
        ButtonDefaultBackgroundStyle,
        CampaignPathNodeLabel,
        CampaignPathNodeBackground,
        CampaignPathNodeCircle,
        CampaignPathNodeCircleShadow,
        CampaignPathNodePercentGauge,
        CampaignPathNodeShadow,
        CampaignPathNodeEdgeLabel,
        CampaignPathNodeEdge,
        CampaignPathStarCacheKey,
        Empty,
        PitchAnnotationStyle,
        RhythmAnnotationStyle,
        NotePickerBarGrey,
        NotePickerMessage,
        NoteLabelTextStyle,
        NotePickerSpotlightBackground,
        NotePickerSpotlightText,
        Flag,
        PianoBarLine,
        PianoBracket,
        PianoPositionIndicator,
    }
}
