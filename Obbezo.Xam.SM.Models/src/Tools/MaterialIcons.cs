/*
 * Gives a single shared object whose read-only string properties each return one character. The
 * character is an ASCII digit or uppercase letter, or a code point from U+F001 to U+F185 in the
 * Unicode Private Use Area. Callers read Instance first and then a property on it, for example
 * Instance.Account, which yields a one-character string. The Instance getter creates the object on
 * its first read and hands back that same object afterwards. The properties hold no state and
 * never touch the shared field, so they can be read in any order and as often as needed.
 */
namespace Obbezo.Xam.SM.Models.Tools
{
	public partial class MaterialIcons
	{
		/// <summary>
		/// Backing store for Instance. It stays null until the first read of Instance and then
		/// holds the shared object. Within this declaration nothing assigns it except the Instance
		/// getter, and nothing resets it.
		/// </summary>
		private static MaterialIcons _Instance;

		/// <summary>
		/// Lazily built shared object. The first read finds the field null, constructs the object
		/// and stores it. Every later read skips construction and returns that stored reference, so
		/// all callers see one object. Because the properties return constants, reading a value
		/// through any MaterialIcons object yields the same string as reading it through Instance.
		/// </summary>
		public static MaterialIcons Instance
		{
			get
			{
				// The null test is the only thing that decides whether a new object is built. Once
				// the field has been set it is never cleared here, so this branch runs only on the
				// first successful read.
				if (_Instance == null)
				{
					_Instance = new MaterialIcons();
				}

				// Reached on every call, whether or not this call built the object, so the getter
				// never returns null once construction has succeeded.
				return _Instance;
			}
		}

		/// <summary>
		/// Numeric0 through Numeric9 return the ordinary ASCII digits, not private-use code points,
		/// so any font draws them as plain digits. Each result is a single-character string, and
		/// because each one is a literal, repeated reads return the same interned string object.
		/// </summary>
		public string Numeric0 { get { return "0"; } }
		public string Numeric1 { get { return "1"; } }
		public string Numeric2 { get { return "2"; } }
		public string Numeric3 { get { return "3"; } }
		public string Numeric4 { get { return "4"; } }
		public string Numeric5 { get { return "5"; } }
		public string Numeric6 { get { return "6"; } }
		public string Numeric7 { get { return "7"; } }
		public string Numeric8 { get { return "8"; } }
		public string Numeric9 { get { return "9"; } }
		/// <summary>
		/// The Alpha properties return single uppercase ASCII letters. Like the digits, they sit
		/// outside the Private Use Area and render as ordinary letters in any font. The letter in
		/// each name matches the character returned, for example AlphaK returns "K".
		/// </summary>
		public string AlphaA { get { return "A"; } }
		public string AlphaB { get { return "B"; } }
		public string AlphaC { get { return "C"; } }
		public string AlphaD { get { return "D"; } }
		public string AlphaE { get { return "E"; } }
		public string AlphaF { get { return "F"; } }
		public string AlphaG { get { return "G"; } }
		public string AlphaH { get { return "H"; } }
		public string AlphaI { get { return "I"; } }
		public string AlphaJ { get { return "J"; } }
		public string AlphaK { get { return "K"; } }
		public string AlphaL { get { return "L"; } }
		public string AlphaM { get { return "M"; } }
		public string AlphaN { get { return "N"; } }
		public string AlphaP { get { return "P"; } }
		public string AlphaQ { get { return "Q"; } }
		public string AlphaR { get { return "R"; } }
		public string AlphaS { get { return "S"; } }
		public string AlphaT { get { return "T"; } }
		public string AlphaU { get { return "U"; } }
		public string AlphaV { get { return "V"; } }
		public string AlphaW { get { return "W"; } }
		public string AlphaX { get { return "X"; } }
		public string AlphaY { get { return "Y"; } }
		public string AlphaZ { get { return "Z"; } }
		/// <summary>
		/// The private-use run starts here at U+F001 and rises by exactly one per property in
		/// declaration order through to the end of the class, with no gaps or repeats. The value
		/// for any property is U+F001 plus the number of properties declared before it in this run.
		/// For example, AccountCheck has seven ahead of it, so it returns U+F008. All of these
		/// values lie inside U+E000 to U+F8FF, which Unicode reserves for private use, so what
		/// shows on screen depends entirely on the font used to draw the string.
		/// </summary>
		public string VectorSquare { get { return "\uF001"; } }
		public string AccessPoint { get { return "\uF002"; } }
		public string AccessPointNetwork { get { return "\uF003"; } }
		/// <summary>
		/// Account returns U+F004, the fourth value in the run. The properties after it whose names
		/// begin with Account continue one step at a time, but the sequence follows declaration
		/// order rather than names. TooltipAccount and Orbit sit among them at U+F00C and U+F018.
		/// </summary>
		public string Account { get { return "\uF004"; } }
		public string AccountAlert { get { return "\uF005"; } }
		public string AccountBox { get { return "\uF006"; } }
		public string AccountBoxOutline { get { return "\uF007"; } }
		public string AccountCheck { get { return "\uF008"; } }
		public string AccountCircle { get { return "\uF009"; } }
		public string AccountConvert { get { return "\uF00A"; } }
		public string AccountKey { get { return "\uF00B"; } }
		public string TooltipAccount { get { return "\uF00C"; } }
		public string AccountMinus { get { return "\uF00D"; } }
		public string AccountMultiple { get { return "\uF00E"; } }
		public string AccountMultipleOutline { get { return "\uF00F"; } }
		public string AccountMultiplePlus { get { return "\uF010"; } }
		public string AccountNetwork { get { return "\uF011"; } }
		public string AccountOff { get { return "\uF012"; } }
		public string AccountOutline { get { return "\uF013"; } }
		public string AccountPlus { get { return "\uF014"; } }
		public string AccountRemove { get { return "\uF015"; } }
		public string AccountSearch { get { return "\uF016"; } }
		public string AccountStar { get { return "\uF017"; } }
		public string Orbit { get { return "\uF018"; } }
		public string AccountSwitch { get { return "\uF019"; } }
		public string Adjust { get { return "\uF01A"; } }
		public string AirConditioner { get { return "\uF01B"; } }
		public string Airballoon { get { return "\uF01C"; } }
		public string Airplane { get { return "\uF01D"; } }
		public string AirplaneOff { get { return "\uF01E"; } }
		public string Airplay { get { return "\uF01F"; } }
		public string Alarm { get { return "\uF020"; } }
		public string AlarmCheck { get { return "\uF021"; } }
		public string AlarmMultiple { get { return "\uF022"; } }
		public string AlarmOff { get { return "\uF023"; } }
		public string AlarmPlus { get { return "\uF024"; } }
		public string Album { get { return "\uF025"; } }
		public string Alert { get { return "\uF026"; } }
		public string AlertBox { get { return "\uF027"; } }
		public string AlertCircle { get { return "\uF028"; } }
		public string AlertOctagon { get { return "\uF029"; } }
		public string AlertOutline { get { return "\uF02A"; } }
		public string Alpha { get { return "\uF02B"; } }
		public string Alphabetical { get { return "\uF02C"; } }
		public string Amazon { get { return "\uF02D"; } }
		public string AmazonDrive { get { return "\uF02E"; } }
		public string Ambulance { get { return "\uF02F"; } }
		public string Amplifier { get { return "\uF030"; } }
		public string Anchor { get { return "\uF031"; } }
		public string Android { get { return "\uF032"; } }
		public string AndroidDebugBridge { get { return "\uF033"; } }
		public string AndroidStudio { get { return "\uF034"; } }
		public string Apple { get { return "\uF035"; } }
		public string AppleFinder { get { return "\uF036"; } }
		public string AppleIos { get { return "\uF037"; } }
		public string AppleIcloud { get { return "\uF038"; } }
		public string AppleSafari { get { return "\uF039"; } }
		public string FontAwesome { get { return "\uF03A"; } }
		public string Apps { get { return "\uF03B"; } }
		public string Archive { get { return "\uF03C"; } }
		public string ArrangeBringForward { get { return "\uF03D"; } }
		public string ArrangeBringToFront { get { return "\uF03E"; } }
		public string ArrangeSendBackward { get { return "\uF03F"; } }
		public string ArrangeSendToBack { get { return "\uF040"; } }
		/// <summary>
		/// The Arrow properties run from U+F041 to U+F063 in declaration order. The grouping by
		/// direction, with Down, Left, Right and Up each in their own block, is only the order of
		/// declaration. The code points carry no encoded meaning beyond their position in the run.
		/// </summary>
		public string ArrowAll { get { return "\uF041"; } }
		public string ArrowBottomLeft { get { return "\uF042"; } }
		public string ArrowBottomRight { get { return "\uF043"; } }
		public string ArrowCollapseAll { get { return "\uF044"; } }
		public string ArrowDown { get { return "\uF045"; } }
		public string ArrowDownThick { get { return "\uF046"; } }
		public string ArrowDownBoldCircle { get { return "\uF047"; } }
		public string ArrowDownBoldCircleOutline { get { return "\uF048"; } }
		public string ArrowDownBoldHexagonOutline { get { return "\uF049"; } }
		public string ArrowDownDropCircle { get { return "\uF04A"; } }
		public string ArrowDownDropCircleOutline { get { return "\uF04B"; } }
		public string ArrowExpandAll { get { return "\uF04C"; } }
		public string ArrowLeft { get { return "\uF04D"; } }
		public string ArrowLeftThick { get { return "\uF04E"; } }
		public string ArrowLeftBoldCircle { get { return "\uF04F"; } }
		public string ArrowLeftBoldCircleOutline { get { return "\uF050"; } }
		public string ArrowLeftBoldHexagonOutline { get { return "\uF051"; } }
		public string ArrowLeftDropCircle { get { return "\uF052"; } }
		public string ArrowLeftDropCircleOutline { get { return "\uF053"; } }
		public string ArrowRight { get { return "\uF054"; } }
		public string ArrowRightThick { get { return "\uF055"; } }
		public string ArrowRightBoldCircle { get { return "\uF056"; } }
		public string ArrowRightBoldCircleOutline { get { return "\uF057"; } }
		public string ArrowRightBoldHexagonOutline { get { return "\uF058"; } }
		public string ArrowRightDropCircle { get { return "\uF059"; } }
		public string ArrowRightDropCircleOutline { get { return "\uF05A"; } }
		public string ArrowTopLeft { get { return "\uF05B"; } }
		public string ArrowTopRight { get { return "\uF05C"; } }
		public string ArrowUp { get { return "\uF05D"; } }
		public string ArrowUpThick { get { return "\uF05E"; } }
		public string ArrowUpBoldCircle { get { return "\uF05F"; } }
		public string ArrowUpBoldCircleOutline { get { return "\uF060"; } }
		public string ArrowUpBoldHexagonOutline { get { return "\uF061"; } }
		public string ArrowUpDropCircle { get { return "\uF062"; } }
		public string ArrowUpDropCircleOutline { get { return "\uF063"; } }
		public string Assistant { get { return "\uF064"; } }
		public string At { get { return "\uF065"; } }
		public string Attachment { get { return "\uF066"; } }
		public string Audiobook { get { return "\uF067"; } }
		public string AutoFix { get { return "\uF068"; } }
		public string AutoUpload { get { return "\uF069"; } }
		public string Autorenew { get { return "\uF06A"; } }
		public string AvTimer { get { return "\uF06B"; } }
		public string Baby { get { return "\uF06C"; } }
		public string Backburger { get { return "\uF06D"; } }
		public string Backspace { get { return "\uF06E"; } }
		public string BackupRestore { get { return "\uF06F"; } }
		public string Bank { get { return "\uF070"; } }
		public string Barcode { get { return "\uF071"; } }
		public string BarcodeScan { get { return "\uF072"; } }
		public string Barley { get { return "\uF073"; } }
		public string Barrel { get { return "\uF074"; } }
		public string Basecamp { get { return "\uF075"; } }
		public string Basket { get { return "\uF076"; } }
		public string BasketFill { get { return "\uF077"; } }
		public string BasketUnfill { get { return "\uF078"; } }
		/// <summary>
		/// The numbers in names such as Battery10 or BatteryCharging100 are part of the name only.
		/// Battery10 returns U+F07A because sixty-one properties precede it in the run. The name's
		/// number is not used to compute the value.
		/// </summary>
		public string Battery { get { return "\uF079"; } }
		public string Battery10 { get { return "\uF07A"; } }
		public string Battery20 { get { return "\uF07B"; } }
		public string Battery30 { get { return "\uF07C"; } }
		public string Battery40 { get { return "\uF07D"; } }
		public string Battery50 { get { return "\uF07E"; } }
		public string Battery60 { get { return "\uF07F"; } }
		public string Battery70 { get { return "\uF080"; } }
		public string Battery80 { get { return "\uF081"; } }
		public string Battery90 { get { return "\uF082"; } }
		public string BatteryAlert { get { return "\uF083"; } }
		public string BatteryCharging { get { return "\uF084"; } }
		public string BatteryCharging100 { get { return "\uF085"; } }
		public string BatteryCharging20 { get { return "\uF086"; } }
		public string BatteryCharging30 { get { return "\uF087"; } }
		public string BatteryCharging40 { get { return "\uF088"; } }
		public string BatteryCharging60 { get { return "\uF089"; } }
		public string BatteryCharging80 { get { return "\uF08A"; } }
		public string BatteryCharging90 { get { return "\uF08B"; } }
		public string BatteryMinus { get { return "\uF08C"; } }
		public string BatteryNegative { get { return "\uF08D"; } }
		public string BatteryOutline { get { return "\uF08E"; } }
		public string BatteryPlus { get { return "\uF08F"; } }
		public string BatteryPositive { get { return "\uF090"; } }
		public string BatteryUnknown { get { return "\uF091"; } }
		public string Beach { get { return "\uF092"; } }
		/// <summary>
		/// The Flask properties, U+F093 to U+F096, fall between Beach and Beats. This again shows
		/// that values follow declaration order and not the alphabetical order of names.
		/// </summary>
		public string Flask { get { return "\uF093"; } }
		public string FlaskEmpty { get { return "\uF094"; } }
		public string FlaskEmptyOutline { get { return "\uF095"; } }
		public string FlaskOutline { get { return "\uF096"; } }
		public string Beats { get { return "\uF097"; } }
		public string Beer { get { return "\uF098"; } }
		public string Behance { get { return "\uF099"; } }
		public string Bell { get { return "\uF09A"; } }
		public string BellOff { get { return "\uF09B"; } }
		public string BellOutline { get { return "\uF09C"; } }
		public string BellPlus { get { return "\uF09D"; } }
		public string BellRing { get { return "\uF09E"; } }
		public string BellRingOutline { get { return "\uF09F"; } }
		public string BellSleep { get { return "\uF0A0"; } }
		public string Beta { get { return "\uF0A1"; } }
		public string Bible { get { return "\uF0A2"; } }
		public string Bike { get { return "\uF0A3"; } }
		public string Bing { get { return "\uF0A4"; } }
		public string Binoculars { get { return "\uF0A5"; } }
		public string Bio { get { return "\uF0A6"; } }
		public string Biohazard { get { return "\uF0A7"; } }
		public string Bitbucket { get { return "\uF0A8"; } }
		public string BlackMesa { get { return "\uF0A9"; } }
		public string Blackberry { get { return "\uF0AA"; } }
		public string BlenderSoftware { get { return "\uF0AB"; } }
		public string Blinds { get { return "\uF0AC"; } }
		public string BlockHelper { get { return "\uF0AD"; } }
		public string Blogger { get { return "\uF0AE"; } }
		public string Bluetooth { get { return "\uF0AF"; } }
		public string BluetoothAudio { get { return "\uF0B0"; } }
		public string BluetoothConnect { get { return "\uF0B1"; } }
		public string BluetoothOff { get { return "\uF0B2"; } }
		public string BluetoothSettings { get { return "\uF0B3"; } }
		public string BluetoothTransfer { get { return "\uF0B4"; } }
		public string Blur { get { return "\uF0B5"; } }
		public string BlurLinear { get { return "\uF0B6"; } }
		public string BlurOff { get { return "\uF0B7"; } }
		public string BlurRadial { get { return "\uF0B8"; } }
		public string Bone { get { return "\uF0B9"; } }
		public string Book { get { return "\uF0BA"; } }
		public string BookMultiple { get { return "\uF0BB"; } }
		public string BookVariantMultiple { get { return "\uF0BC"; } }
		public string BookOpen { get { return "\uF0BD"; } }
		public string BookOpenVariant { get { return "\uF0BE"; } }
		public string BookVariant { get { return "\uF0BF"; } }
		public string Bookmark { get { return "\uF0C0"; } }
		public string BookmarkCheck { get { return "\uF0C1"; } }
		public string BookmarkMusic { get { return "\uF0C2"; } }
		public string BookmarkOutline { get { return "\uF0C3"; } }
		public string BookmarkPlusOutline { get { return "\uF0C4"; } }
		public string BookmarkPlus { get { return "\uF0C5"; } }
		public string BookmarkRemove { get { return "\uF0C6"; } }
		public string BorderAll { get { return "\uF0C7"; } }
		public string BorderBottom { get { return "\uF0C8"; } }
		public string BorderColor { get { return "\uF0C9"; } }
		public string BorderHorizontal { get { return "\uF0CA"; } }
		public string BorderInside { get { return "\uF0CB"; } }
		public string BorderLeft { get { return "\uF0CC"; } }
		public string BorderNone { get { return "\uF0CD"; } }
		public string BorderOutside { get { return "\uF0CE"; } }
		public string BorderRight { get { return "\uF0CF"; } }
		public string BorderStyle { get { return "\uF0D0"; } }
		public string BorderTop { get { return "\uF0D1"; } }
		public string BorderVertical { get { return "\uF0D2"; } }
		public string Bowling { get { return "\uF0D3"; } }
		public string Box { get { return "\uF0D4"; } }
		public string BoxCutter { get { return "\uF0D5"; } }
		public string Briefcase { get { return "\uF0D6"; } }
		public string BriefcaseCheck { get { return "\uF0D7"; } }
		public string BriefcaseDownload { get { return "\uF0D8"; } }
		public string BriefcaseUpload { get { return "\uF0D9"; } }
		/// <summary>
		/// Brightness1 through Brightness7 return U+F0DA through U+F0E0. As with the battery names,
		/// the digit in each name does not enter the calculation. It only reflects where each one
		/// sits in the sequence.
		/// </summary>
		public string Brightness1 { get { return "\uF0DA"; } }
		public string Brightness2 { get { return "\uF0DB"; } }
		public string Brightness3 { get { return "\uF0DC"; } }
		public string Brightness4 { get { return "\uF0DD"; } }
		public string Brightness5 { get { return "\uF0DE"; } }
		public string Brightness6 { get { return "\uF0DF"; } }
		public string Brightness7 { get { return "\uF0E0"; } }
		public string BrightnessAuto { get { return "\uF0E1"; } }
		public string Broom { get { return "\uF0E2"; } }
		public string Brush { get { return "\uF0E3"; } }
		public string Bug { get { return "\uF0E4"; } }
		public string BulletinBoard { get { return "\uF0E5"; } }
		public string Bullhorn { get { return "\uF0E6"; } }
		public string Bus { get { return "\uF0E7"; } }
		public string Cached { get { return "\uF0E8"; } }
		public string Cake { get { return "\uF0E9"; } }
		public string CakeLayered { get { return "\uF0EA"; } }
		public string CakeVariant { get { return "\uF0EB"; } }
		public string Calculator { get { return "\uF0EC"; } }
		public string Calendar { get { return "\uF0ED"; } }
		public string CalendarBlank { get { return "\uF0EE"; } }
		public string CalendarCheck { get { return "\uF0EF"; } }
		public string CalendarClock { get { return "\uF0F0"; } }
		public string CalendarMultiple { get { return "\uF0F1"; } }
		public string CalendarMultipleCheck { get { return "\uF0F2"; } }
		public string CalendarPlus { get { return "\uF0F3"; } }
		public string CalendarRemove { get { return "\uF0F4"; } }
		public string CalendarText { get { return "\uF0F5"; } }
		public string CalendarToday { get { return "\uF0F6"; } }
		public string CallMade { get { return "\uF0F7"; } }
		public string CallMerge { get { return "\uF0F8"; } }
		public string CallMissed { get { return "\uF0F9"; } }
		public string CallReceived { get { return "\uF0FA"; } }
		public string CallSplit { get { return "\uF0FB"; } }
		public string Camcorder { get { return "\uF0FC"; } }
		public string CamcorderBox { get { return "\uF0FD"; } }
		public string CamcorderBoxOff { get { return "\uF0FE"; } }
		public string CamcorderOff { get { return "\uF0FF"; } }
		/// <summary>
		/// The run crosses from U+F0FF to U+F100 here without a gap. Camera is the 256th property
		/// of the private-use run, so it returns U+F001 plus 255, which is U+F100. Each escape is
		/// still four hex digits and one UTF-16 code unit, and nothing in this range needs a
		/// surrogate pair.
		/// </summary>
		public string Camera { get { return "\uF100"; } }
		public string CameraEnhance { get { return "\uF101"; } }
		public string CameraFront { get { return "\uF102"; } }
		public string CameraFrontVariant { get { return "\uF103"; } }
		public string CameraIris { get { return "\uF104"; } }
		public string CameraPartyMode { get { return "\uF105"; } }
		public string CameraRear { get { return "\uF106"; } }
		public string CameraRearVariant { get { return "\uF107"; } }
		public string CameraSwitch { get { return "\uF108"; } }
		public string CameraTimer { get { return "\uF109"; } }
		public string Candycane { get { return "\uF10A"; } }
		public string Car { get { return "\uF10B"; } }
		public string CarBattery { get { return "\uF10C"; } }
		public string CarConnected { get { return "\uF10D"; } }
		public string CarWash { get { return "\uF10E"; } }
		public string Carrot { get { return "\uF10F"; } }
		public string Cart { get { return "\uF110"; } }
		public string CartOutline { get { return "\uF111"; } }
		public string CartPlus { get { return "\uF112"; } }
		public string CaseSensitiveAlt { get { return "\uF113"; } }
		public string Cash { get { return "\uF114"; } }
		public string Cash100 { get { return "\uF115"; } }
		public string CashMultiple { get { return "\uF116"; } }
		public string CashUsd { get { return "\uF117"; } }
		public string Cast { get { return "\uF118"; } }
		public string CastConnected { get { return "\uF119"; } }
		public string Castle { get { return "\uF11A"; } }
		public string Cat { get { return "\uF11B"; } }
		public string Cellphone { get { return "\uF11C"; } }
		public string CellphoneAndroid { get { return "\uF11D"; } }
		public string CellphoneBasic { get { return "\uF11E"; } }
		public string CellphoneDock { get { return "\uF11F"; } }
		public string CellphoneIphone { get { return "\uF120"; } }
		public string CellphoneLink { get { return "\uF121"; } }
		public string CellphoneLinkOff { get { return "\uF122"; } }
		public string CellphoneSettings { get { return "\uF123"; } }
		public string Certificate { get { return "\uF124"; } }
		public string ChairSchool { get { return "\uF125"; } }
		public string ChartArc { get { return "\uF126"; } }
		public string ChartAreaspline { get { return "\uF127"; } }
		public string ChartBar { get { return "\uF128"; } }
		public string ChartHistogram { get { return "\uF129"; } }
		public string ChartLine { get { return "\uF12A"; } }
		public string ChartPie { get { return "\uF12B"; } }
		/// <summary>
		/// Check returns U+F12C. The names here that begin with Check or Checkbox continue one step
		/// at a time up to U+F139, and Checkerboard follows at U+F13A.
		/// </summary>
		public string Check { get { return "\uF12C"; } }
		public string CheckAll { get { return "\uF12D"; } }
		public string CheckboxBlank { get { return "\uF12E"; } }
		public string CheckboxBlankCircle { get { return "\uF12F"; } }
		public string CheckboxBlankCircleOutline { get { return "\uF130"; } }
		public string CheckboxBlankOutline { get { return "\uF131"; } }
		public string CheckboxMarked { get { return "\uF132"; } }
		public string CheckboxMarkedCircle { get { return "\uF133"; } }
		public string CheckboxMarkedCircleOutline { get { return "\uF134"; } }
		public string CheckboxMarkedOutline { get { return "\uF135"; } }
		public string CheckboxMultipleBlank { get { return "\uF136"; } }
		public string CheckboxMultipleBlankOutline { get { return "\uF137"; } }
		public string CheckboxMultipleMarked { get { return "\uF138"; } }
		public string CheckboxMultipleMarkedOutline { get { return "\uF139"; } }
		public string Checkerboard { get { return "\uF13A"; } }
		public string ChemicalWeapon { get { return "\uF13B"; } }
		public string ChevronDoubleDown { get { return "\uF13C"; } }
		public string ChevronDoubleLeft { get { return "\uF13D"; } }
		public string ChevronDoubleRight { get { return "\uF13E"; } }
		public string ChevronDoubleUp { get { return "\uF13F"; } }
		public string ChevronDown { get { return "\uF140"; } }
		public string ChevronLeft { get { return "\uF141"; } }
		public string ChevronRight { get { return "\uF142"; } }
		public string ChevronUp { get { return "\uF143"; } }
		public string Church { get { return "\uF144"; } }
		public string CiscoWebex { get { return "\uF145"; } }
		public string City { get { return "\uF146"; } }
		public string Clipboard { get { return "\uF147"; } }
		public string ClipboardAccount { get { return "\uF148"; } }
		public string ClipboardAlert { get { return "\uF149"; } }
		public string ClipboardArrowDown { get { return "\uF14A"; } }
		public string ClipboardArrowLeft { get { return "\uF14B"; } }
		public string ClipboardCheck { get { return "\uF14C"; } }
		public string ClipboardOutline { get { return "\uF14D"; } }
		public string ClipboardText { get { return "\uF14E"; } }
		public string Clippy { get { return "\uF14F"; } }
		public string ClockOutline { get { return "\uF150"; } }
		public string ClockEnd { get { return "\uF151"; } }
		public string ClockFast { get { return "\uF152"; } }
		public string ClockIn { get { return "\uF153"; } }
		public string ClockOut { get { return "\uF154"; } }
		public string ClockStart { get { return "\uF155"; } }
		/// <summary>
		/// The Close properties run from U+F156 to U+F15D, and ClosedCaption follows at U+F15E. As
		/// everywhere in this run, each getter returns a fresh reference to the same literal rather
		/// than building a string, so reading these properties allocates nothing.
		/// </summary>
		public string Close { get { return "\uF156"; } }
		public string CloseBox { get { return "\uF157"; } }
		public string CloseBoxOutline { get { return "\uF158"; } }
		public string CloseCircle { get { return "\uF159"; } }
		public string CloseCircleOutline { get { return "\uF15A"; } }
		public string CloseNetwork { get { return "\uF15B"; } }
		public string CloseOctagon { get { return "\uF15C"; } }
		public string CloseOctagonOutline { get { return "\uF15D"; } }
		public string ClosedCaption { get { return "\uF15E"; } }
		public string Cloud { get { return "\uF15F"; } }
		public string CloudCheck { get { return "\uF160"; } }
		public string CloudCircle { get { return "\uF161"; } }
		public string CloudDownload { get { return "\uF162"; } }
		public string CloudOutline { get { return "\uF163"; } }
		public string CloudOffOutline { get { return "\uF164"; } }
		public string CloudPrint { get { return "\uF165"; } }
		public string CloudPrintOutline { get { return "\uF166"; } }
		public string CloudUpload { get { return "\uF167"; } }
		/// <summary>
		/// The Code properties, U+F168 to U+F174, return private-use code points and not the ASCII
		/// characters their names mention. CodeBraces is U+F169, not a brace character, and
		/// CodeEqual is not "=". Code that compares these strings against typed text will not find
		/// a match.
		/// </summary>
		public string CodeArray { get { return "\uF168"; } }
		public string CodeBraces { get { return "\uF169"; } }
		public string CodeBrackets { get { return "\uF16A"; } }
		public string CodeEqual { get { return "\uF16B"; } }
		public string CodeGreaterThan { get { return "\uF16C"; } }
		public string CodeGreaterThanOrEqual { get { return "\uF16D"; } }
		public string CodeLessThan { get { return "\uF16E"; } }
		public string CodeLessThanOrEqual { get { return "\uF16F"; } }
		public string CodeNotEqual { get { return "\uF170"; } }
		public string CodeNotEqualVariant { get { return "\uF171"; } }
		public string CodeParentheses { get { return "\uF172"; } }
		public string CodeString { get { return "\uF173"; } }
		public string CodeTags { get { return "\uF174"; } }
		public string Codepen { get { return "\uF175"; } }
		public string Coffee { get { return "\uF176"; } }
		public string CoffeeToGo { get { return "\uF177"; } }
		public string Coin { get { return "\uF178"; } }
		public string ColorHelper { get { return "\uF179"; } }
		/// <summary>
		/// The Comment properties run from U+F17A up to the last value in the class. Like every
		/// private-use value here, they only give a visible symbol when drawn with a font that
		/// defines glyphs at these code points.
		/// </summary>
		public string Comment { get { return "\uF17A"; } }
		public string CommentAccount { get { return "\uF17B"; } }
		public string CommentAccountOutline { get { return "\uF17C"; } }
		public string CommentAlert { get { return "\uF17D"; } }
		public string CommentAlertOutline { get { return "\uF17E"; } }
		public string CommentCheck { get { return "\uF17F"; } }
		public string CommentCheckOutline { get { return "\uF180"; } }
		public string CommentMultipleOutline { get { return "\uF181"; } }
		public string CommentOutline { get { return "\uF182"; } }
		public string CommentPlusOutline { get { return "\uF183"; } }
		public string CommentProcessing { get { return "\uF184"; } }
		/// <summary>
		/// CommentProcessingOutline holds the highest value in the class, U+F185. That is U+F001
		/// plus 388, so the private-use run has 389 properties. The next value in this sequence
		/// would be U+F186.
		/// </summary>
		public string CommentProcessingOutline { get { return "\uF185"; } }
	}
}
