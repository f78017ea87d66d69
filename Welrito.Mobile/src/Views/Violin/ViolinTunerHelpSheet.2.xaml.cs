/*
 * Constructs this popup page with an NLog logger named for this class, then builds its
 * markup-defined layout.
 */
using NLog;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.Violin;

// ReSharper disable once CheckNamespace
namespace Welrito.Mobile.Views.Violin
{
    public partial class ViolinTunerHelpSheet : BottomPopupPageBase
    {
        public ViolinTunerHelpSheet() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }
    }
}
