/*
 * Provides an attached "Register" string property for Xamarin.Forms elements. Setting or changing
 * its value on a recognised runtime platform fetches Listener.Instance once and keeps it in a
 * static field. Any failure is written through V.WriteLine and then rethrown. The public
 * __internal field also takes Listener.Instance when its class is initialised.
 */
using System;
using Welrito.Mobile;
using Xamarin.Forms;

namespace __livexaml
{
	public class __internal
	{
		public static Listener _instance = Listener.Instance;
	}

	internal static class Runtime
	{
		public static readonly BindableProperty RegisterProperty = BindableProperty.CreateAttached(
			"Register", typeof(string), typeof(Runtime), "", BindingMode.OneWay, null, RegisterPropertyChanged);

		private static Listener _listenerInstance;

		private static void RegisterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			try
			{
				if ((Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP
				     || Device.RuntimePlatform == Device.WinPhone
				     || Device.RuntimePlatform == Device.WinRT
				     || Device.RuntimePlatform == Device.iOS
				     || Device.RuntimePlatform == Device.macOS
				     || Device.RuntimePlatform == Device.GTK
				     || Device.RuntimePlatform == "Tizen"
				     || Device.RuntimePlatform == "WPF") && _listenerInstance == null)
				{
					// The null check means later registrations reuse the first instance.
					_listenerInstance = Listener.Instance;
				}
			}
			catch (Exception exception)
			{
				V.WriteLine(exception.ToString(), 0);
				// The exception is logged first and then rethrown so that the caller still sees
				// it.
				throw;
			}
		}

		public static void SetRegister(BindableObject target, string name)
		{
			target.SetValue(RegisterProperty, name);
		}

		public static string GetRegister(BindableObject target)
		{
			return (string)target.GetValue(RegisterProperty);
		}
	}
}
