/*
 * Extends ViewCell with a bindable ParentBindingContext property that holds any object and binds
 * one-way by default.
 */
using System;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
	public class BaseViewCell : ViewCell
	{
		public static BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(BaseViewCell), defaultBindingMode: BindingMode.OneWay);

		public object ParentBindingContext
		{
			get { return GetValue(ParentBindingContextProperty); }
			// Bindings call SetValue directly, so this equality check and the explicit
			// notification run only for assignments made in code.
			set
			{
				if (object.Equals(ParentBindingContext, value))
					return;

				SetValue(ParentBindingContextProperty, value);
				OnPropertyChanged(nameof(ParentBindingContext));
			}
		}
	}
}
