/*
 * Holds string constants used as message keys: requests for dialogs, prompts, toasts and sounds,
 * load-progress notices for background data and for warehouse items, and an exception key.
 */
namespace Obbezo.Xam.SM.Models.Objects.Classes {
    /// <summary>
    /// Holder class for common message keys.
    /// </summary>
    public static class CommonMessageKeys {
		/// <summary>
		/// Being const, each string is copied at compile time into any assembly that uses it, so a
		/// change takes effect there only after that assembly is rebuilt.
		/// </summary>
		public const string DisplayAlert = "DisplayAlert";

		public const string DisplayQuestion = "DisplayQuestion";

		/// <summary>
		/// Unlike the other keys, this value differs from the member name; anything matching on the
		/// text must use DisplayBlockingQuestion.
		/// </summary>
		public const string DisplayChoice = "DisplayBlockingQuestion";

		public const string DisplayAskInput = "DisplayAskInput";

        public const string DisplayToast = "DisplayToast";

        public const string DisplayMultiChoice = "DisplayMultiChoice";

        public const string DisplayDateTimeDialog = "DisplayDateTimeDialog";

        public const string DisplayTimePeriodDialog = "DisplayTimePeriodDialog";

        public const string DisplayAskPhoto = "DisplayAskPhoto";

        public const string DisplayAskFile = "DisplayAskFile";

        public const string PlaySound = "PlaySound";


        /// <summary>
        /// Background data loading has four keys, for loading, success, failure and a state change;
        /// the warehouse item keys below repeat this set.
        /// </summary>
        public const string BackgroundDataLoading = "BackgroundDataLoading";

        public const string BackgroundDataLoadSuccess = "BackgroundDataLoadSuccess";

        public const string BackgroundDataLoadFailure = "BackgroundDataLoadFailure";
        public const string BackgroundDataLoadStateChanged = "BackgroundDataLoadStateChanged";

        public const string WarehouseItemsLoading = "WarehouseItemsLoading";

        public const string WarehouseItemsLoadSuccess = "WarehouseItemsLoadSuccess";

        public const string WarehouseItemsLoadFailure = "WarehouseItemsLoadFailure";
        public const string WarehouseItemsLoadStateChanged = "WarehouseItemsLoadStateChanged";
        public const string Exception = "Exception";
    }
}
