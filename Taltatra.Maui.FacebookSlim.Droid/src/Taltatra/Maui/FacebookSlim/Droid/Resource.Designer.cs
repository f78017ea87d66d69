#pragma warning disable 1591

namespace Taltatra.Maui.FacebookSlim.Droid {
	public partial class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
		
		public Resource() {
		}
	}
}
#pragma warning restore 1591
