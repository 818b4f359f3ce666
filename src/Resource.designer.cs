#pragma warning disable 1591

[assembly:global::Android.Runtime.ResourceDesignerAttribute("Velrivel.App.Droid.Resource", IsApplication=true)]

namespace Velrivel.App.Droid
{
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.0.99")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f050000
			public const int toolbar = 2131034112;
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int Tabbar = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int Toolbar = 2130903041;
		}
	}
}
#pragma warning restore 1591
