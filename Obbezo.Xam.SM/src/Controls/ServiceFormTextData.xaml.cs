using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
	/// <summary>
	/// <see cref="ServiceFormTextData"/> is a <see cref="View"/> used to display
	/// a <see cref="ServiceControlHeading"/> with a label next to it.
	/// Widely used to display informational data. Other properties define
	/// the actual textual content.
	/// </summary>
	public partial class ServiceFormTextData : ServiceControlHeading
	{
		/// <summary>
		/// <see cref="ServiceFormTextData"/> is a <see cref="View"/> used to display
		/// a <see cref="ServiceControlHeading"/> with a label next to it. Widely
		/// to display informational data. Other properties define the actual
		/// textual content.
		/// </summary>
		public ServiceFormTextData()
		{
			// Must run before Detail is first set, because DetailChanged writes into the detail
			// label that this call creates.
			InitializeComponent();
		}

		/// <summary>
		/// The empty-string default does not call DetailChanged, so the label stays blank until
		/// Detail is set. Two-way binding lets the control push Detail back to its source.
		/// </summary>
		public static readonly BindableProperty DetailProperty =
			BindableProperty.Create(
				nameof(Detail),
				typeof(string),
				typeof(ServiceFormTextData),
				string.Empty,
				BindingMode.TwoWay,
				propertyChanged: DetailChanged);

		public string Detail
		{
			get
			{
				return (string)GetValue(DetailProperty);
			}

			set
			{
				// Equal strings skip the store, but null and empty still count as different
				// values.
				if (!Equals(Detail, value))
				{
					SetValue(DetailProperty, value);
					OnPropertyChanged(nameof(Detail));
				}
			}
		}

		/// <summary>
		/// Handles the case when the <see cref="Detail"/> property
		/// has been updated.
		/// </summary>
		/// <param name="bindable">The bindable model.</param>
		/// <param name="oldVal">The old value.</param>
		/// <param name="newVal">The new value.</param>
		private static void DetailChanged(BindableObject bindable, object oldVal, object newVal)
		{
			(bindable as ServiceFormTextData).detail.Text = (string)newVal;
		}
	}
}
