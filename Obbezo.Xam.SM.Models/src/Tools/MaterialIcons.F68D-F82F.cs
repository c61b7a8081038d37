/*
 * Maps readable property names to one-character strings whose code points run from U+F68D to
 * U+F82F. All of these lie inside the Unicode Private Use Area (U+E000 to U+F8FF), so the text has
 * no standard meaning and shows whatever glyph the rendering font places at that point. Every
 * member is a get-only, expression-bodied instance property that returns a string literal. The
 * class keeps no fields, so every instance yields identical values, one shared instance can serve
 * all callers, and no setup or call order is needed before reading any property. Entries follow
 * ascending code-point order rather than name order.
 */
namespace Obbezo.Xam.SM.Models.Tools
{
    public partial class MaterialIcons
    {
        /// <summary>
        /// Each getter returns the same literal every time, and C# interns identical string
        /// literals, so two reads of AlarmSnooze give the same reference and allocate nothing.
        /// U+F68D lies in the Basic Multilingual Plane and outside the surrogate range U+D800 to
        /// U+DFFF. The string is therefore a single UTF-16 char: Length is 1, and AlarmSnooze[0]
        /// converted to int gives 0xF68D, decimal 63117.
        /// </summary>
        public string AlarmSnooze => "\uF68D";
        public string BabyBuggy => "\uF68E";
        public string BeakerOutline => "\uF68F";
        public string Bomb => "\uF690";
        public string CalendarQuestion => "\uF691";
        public string CameraBurst => "\uF692";
        public string CodeTagsCheck => "\uF693";
        public string Coins => "\uF694";
        public string CropRotate => "\uF695";
        public string DeveloperBoard => "\uF696";
        /// <summary>
        /// Several on and off pairs hold consecutive points: DoNotDisturb and DoNotDisturbOff are
        /// U+F697 and U+F698. MessageBulleted and MessageBulletedOff are U+F6A1 and U+F6A2, and
        /// PowerPlug and PowerPlugOff are U+F6A4 and U+F6A5.
        /// </summary>
        public string DoNotDisturb => "\uF697";
        public string DoNotDisturbOff => "\uF698";
        public string Douban => "\uF699";
        public string EmoticonDeadOutline => "\uF69A";
        public string EmoticonExcitedOutline => "\uF69B";
        public string FolderStar => "\uF69C";
        public string FormatColorText => "\uF69D";
        public string FormatSection => "\uF69E";
        public string Gradient => "\uF69F";
        public string HomeOutline => "\uF6A0";
        public string MessageBulleted => "\uF6A1";
        public string MessageBulletedOff => "\uF6A2";
        public string Nuke => "\uF6A3";
        public string PowerPlug => "\uF6A4";
        public string PowerPlugOff => "\uF6A5";
        public string Publish => "\uF6A6";
        public string RestoreClock => "\uF6A7";
        public string Robot => "\uF6A8";
        /// <summary>
        /// The list is ordered by code point and not by name, which is why FormatRotate90 at U+F6A9
        /// sits between Robot at U+F6A8 and Scanner at U+F6AA. A property for any other point in
        /// this range belongs where its number falls, which keeps the ascending order intact.
        /// </summary>
        public string FormatRotate90 => "\uF6A9";
        public string Scanner => "\uF6AA";
        public string Subway => "\uF6AB";
        public string TimerSandEmpty => "\uF6AC";
        public string TransitTransfer => "\uF6AD";
        public string Unity => "\uF6AE";
        public string Update => "\uF6AF";
        public string WatchVibrate => "\uF6B0";
        public string Angular => "\uF6B1";
        public string Dolby => "\uF6B2";
        public string Emby => "\uF6B3";
        public string Lamp => "\uF6B4";
        public string MenuDownOutline => "\uF6B5";
        public string MenuUpOutline => "\uF6B6";
        public string NoteMultiple => "\uF6B7";
        public string NoteMultipleOutline => "\uF6B8";
        public string Plex => "\uF6B9";
        public string ShieldAirplane => "\uF6BA";
        public string AccountEdit => "\uF6BB";
        public string AlertDecagram => "\uF6BC";
        public string AllInclusive => "\uF6BD";
        public string Angularjs => "\uF6BE";
        /// <summary>
        /// The four box arrows take U+F6BF to U+F6C2 in the order down, left, right, up. The bold
        /// arrows and the collapse and expand arrows further down use this same direction order.
        /// </summary>
        public string ArrowDownBox => "\uF6BF";
        public string ArrowLeftBox => "\uF6C0";
        public string ArrowRightBox => "\uF6C1";
        public string ArrowUpBox => "\uF6C2";
        public string Asterisk => "\uF6C3";
        /// <summary>
        /// Related names do not always sit side by side. Bomb is U+F690 while BombOff is U+F6C4, 52
        /// points later, so a variant's code cannot be worked out from its base name's code alone.
        /// </summary>
        public string BombOff => "\uF6C4";
        public string Bootstrap => "\uF6C5";
        public string CardsVariant => "\uF6C6";
        public string ClipboardFlow => "\uF6C7";
        public string CloseOutline => "\uF6C8";
        public string CoffeeOutline => "\uF6C9";
        public string Contacts => "\uF6CA";
        public string DeleteEmpty => "\uF6CB";
        public string EarthBox => "\uF6CC";
        public string EarthBoxOff => "\uF6CD";
        public string EmailAlert => "\uF6CE";
        public string EyeOutline => "\uF6CF";
        public string EyeOffOutline => "\uF6D0";
        public string FastForwardOutline => "\uF6D1";
        public string Feather => "\uF6D2";
        public string FindReplace => "\uF6D3";
        public string FlashOutline => "\uF6D4";
        public string FormatFont => "\uF6D5";
        public string FormatPageBreak => "\uF6D6";
        public string FormatPilcrow => "\uF6D7";
        public string Garage => "\uF6D8";
        public string GarageOpen => "\uF6D9";
        public string GithubFace => "\uF6DA";
        public string GoogleKeep => "\uF6DB";
        public string GooglePhotos => "\uF6DC";
        /// <summary>
        /// The three half-heart members hold consecutive points U+F6DD, U+F6DE and U+F6DF.
        /// HeartHalfFull comes first even though its name sorts after HeartHalf.
        /// </summary>
        public string HeartHalfFull => "\uF6DD";
        public string HeartHalf => "\uF6DE";
        public string HeartHalfOutline => "\uF6DF";
        public string HexagonMultiple => "\uF6E0";
        public string Hook => "\uF6E1";
        public string HookOff => "\uF6E2";
        public string Infinity => "\uF6E3";
        public string LanguageSwift => "\uF6E4";
        public string LanguageTypescript => "\uF6E5";
        public string LaptopOff => "\uF6E6";
        public string LightbulbOn => "\uF6E7";
        public string LightbulbOnOutline => "\uF6E8";
        public string LockPattern => "\uF6E9";
        public string Loop => "\uF6EA";
        /// <summary>
        /// Properties are found only by name. Code that reaches one through reflection or a string
        /// path resolves it at run time, so renaming a member such as MagnifyMinusOutline compiles
        /// without error yet leaves such lookups without a match.
        /// </summary>
        public string MagnifyMinusOutline => "\uF6EB";
        public string MagnifyPlusOutline => "\uF6EC";
        public string Mailbox => "\uF6ED";
        public string MedicalBag => "\uF6EE";
        public string MessageSettings => "\uF6EF";
        public string MessageSettingsVariant => "\uF6F0";
        public string MinusBoxOutline => "\uF6F1";
        public string Network => "\uF6F2";
        public string DownloadNetwork => "\uF6F3";
        public string HelpNetwork => "\uF6F4";
        public string UploadNetwork => "\uF6F5";
        public string Npm => "\uF6F6";
        public string Nut => "\uF6F7";
        public string Octagram => "\uF6F8";
        /// <summary>
        /// The five page-layout members run without a gap from U+F6F9 for the body to U+F6FD for
        /// the right sidebar.
        /// </summary>
        public string PageLayoutBody => "\uF6F9";
        public string PageLayoutFooter => "\uF6FA";
        public string PageLayoutHeader => "\uF6FB";
        public string PageLayoutSidebarLeft => "\uF6FC";
        public string PageLayoutSidebarRight => "\uF6FD";
        public string PencilCircle => "\uF6FE";
        public string Pentagon => "\uF6FF";
        /// <summary>
        /// Pentagon ends at U+F6FF and PentagonOutline starts at U+F700. The third hex digit
        /// carries over like any other increment, leaving no gap between the two.
        /// </summary>
        public string PentagonOutline => "\uF700";
        public string Pillar => "\uF701";
        public string Pistol => "\uF702";
        public string PlusBoxOutline => "\uF703";
        public string PlusOutline => "\uF704";
        public string Prescription => "\uF705";
        public string PrinterSettings => "\uF706";
        public string React => "\uF707";
        public string Restart => "\uF708";
        public string RewindOutline => "\uF709";
        public string Rhombus => "\uF70A";
        public string RhombusOutline => "\uF70B";
        public string RobotVacuum => "\uF70C";
        public string Run => "\uF70D";
        public string SearchWeb => "\uF70E";
        public string Shovel => "\uF70F";
        public string ShovelOff => "\uF710";
        /// <summary>
        /// The five signal members run from U+F711 to U+F715. The digits in Signal2g, Signal3g and
        /// Signal4g are part of the names only; the codes simply count up by one.
        /// </summary>
        public string Signal2g => "\uF711";
        public string Signal3g => "\uF712";
        public string Signal4g => "\uF713";
        public string SignalHspa => "\uF714";
        public string SignalHspaPlus => "\uF715";
        public string Snowflake => "\uF716";
        /// <summary>
        /// The seven source-commit members fill U+F717 to U+F71D in the order listed, which is
        /// neither alphabetical nor grouped by the Local suffix.
        /// </summary>
        public string SourceCommit => "\uF717";
        public string SourceCommitEnd => "\uF718";
        public string SourceCommitEndLocal => "\uF719";
        public string SourceCommitLocal => "\uF71A";
        public string SourceCommitNextLocal => "\uF71B";
        public string SourceCommitStart => "\uF71C";
        public string SourceCommitStartNextLocal => "\uF71D";
        public string SpeakerWireless => "\uF71E";
        public string Stadium => "\uF71F";
        public string Svg => "\uF720";
        public string TagPlus => "\uF721";
        public string TagRemove => "\uF722";
        public string TicketPercent => "\uF723";
        public string Tilde => "\uF724";
        public string TreasureChest => "\uF725";
        public string TruckTrailer => "\uF726";
        public string ViewParallel => "\uF727";
        public string ViewSequential => "\uF728";
        public string WashingMachine => "\uF729";
        public string Webpack => "\uF72A";
        public string Widgets => "\uF72B";
        public string Wiiu => "\uF72C";
        /// <summary>
        /// Twelve members from U+F72D to U+F738 form four blocks of three (Bold, BoldBox,
        /// BoldBoxOutline) in down, left, right, up order. A block starts at U+F72D plus three
        /// times the direction's position. For right, position 2, that is U+F72D + 6 = U+F733,
        /// which is ArrowRightBold.
        /// </summary>
        public string ArrowDownBold => "\uF72D";
        public string ArrowDownBoldBox => "\uF72E";
        public string ArrowDownBoldBoxOutline => "\uF72F";
        public string ArrowLeftBold => "\uF730";
        public string ArrowLeftBoldBox => "\uF731";
        public string ArrowLeftBoldBoxOutline => "\uF732";
        public string ArrowRightBold => "\uF733";
        public string ArrowRightBoldBox => "\uF734";
        public string ArrowRightBoldBoxOutline => "\uF735";
        public string ArrowUpBold => "\uF736";
        public string ArrowUpBoldBox => "\uF737";
        public string ArrowUpBoldBoxOutline => "\uF738";
        public string Cancel => "\uF739";
        public string FileAccount => "\uF73A";
        /// <summary>
        /// The eight gesture members hold U+F73B to U+F742 with no gap. GestureTap lands at U+F740,
        /// after the four swipes, instead of first.
        /// </summary>
        public string GestureDoubleTap => "\uF73B";
        public string GestureSwipeDown => "\uF73C";
        public string GestureSwipeLeft => "\uF73D";
        public string GestureSwipeRight => "\uF73E";
        public string GestureSwipeUp => "\uF73F";
        public string GestureTap => "\uF740";
        public string GestureTwoDoubleTap => "\uF741";
        public string GestureTwoTap => "\uF742";
        public string HumbleBundle => "\uF743";
        public string Kickstarter => "\uF744";
        public string Netflix => "\uF745";
        public string Onenote => "\uF746";
        public string Periscope => "\uF747";
        public string Uber => "\uF748";
        public string VectorRadius => "\uF749";
        /// <summary>
        /// The six controller battery-state members run from U+F74A to U+F74F in alphabetical order
        /// of their suffixes: Alert, Empty, Full, Low, Medium, Unknown.
        /// </summary>
        public string XboxControllerBatteryAlert => "\uF74A";
        public string XboxControllerBatteryEmpty => "\uF74B";
        public string XboxControllerBatteryFull => "\uF74C";
        public string XboxControllerBatteryLow => "\uF74D";
        public string XboxControllerBatteryMedium => "\uF74E";
        public string XboxControllerBatteryUnknown => "\uF74F";
        public string ClipboardPlus => "\uF750";
        public string FilePlus => "\uF751";
        public string FormatAlignBottom => "\uF752";
        public string FormatAlignMiddle => "\uF753";
        public string FormatAlignTop => "\uF754";
        public string FormatListChecks => "\uF755";
        public string FormatQuoteOpen => "\uF756";
        public string GridLarge => "\uF757";
        public string HeartOff => "\uF758";
        public string Music => "\uF759";
        public string MusicOff => "\uF75A";
        public string TabPlus => "\uF75B";
        public string VolumePlus => "\uF75C";
        public string VolumeMinus => "\uF75D";
        public string VolumeMute => "\uF75E";
        public string UnfoldLessVertical => "\uF75F";
        public string UnfoldMoreVertical => "\uF760";
        public string Taco => "\uF761";
        public string SquareOutline => "\uF762";
        public string Square => "\uF763";
        /// <summary>
        /// U+F764 and U+F765 have no property. Square ends at U+F763 and AlertOctagram starts at
        /// U+F766, so no member here returns either of those two points.
        /// </summary>
        public string AlertOctagram => "\uF766";
        public string Atom => "\uF767";
        public string CeilingLight => "\uF768";
        public string ChartBarStacked => "\uF769";
        public string ChartLineStacked => "\uF76A";
        public string Decagram => "\uF76B";
        public string DecagramOutline => "\uF76C";
        public string DiceMultiple => "\uF76D";
        public string DiceD10 => "\uF76E";
        public string FolderOpen => "\uF76F";
        public string GuitarAcoustic => "\uF770";
        public string Loading => "\uF771";
        public string LockReset => "\uF772";
        public string Ninja => "\uF773";
        public string OctagramOutline => "\uF774";
        public string PencilCircleOutline => "\uF775";
        public string SelectionOff => "\uF776";
        /// <summary>
        /// The eight Set members fill U+F777 to U+F77E in the order listed, from SetAll through
        /// SetRight.
        /// </summary>
        public string SetAll => "\uF777";
        public string SetCenter => "\uF778";
        public string SetCenterRight => "\uF779";
        public string SetLeft => "\uF77A";
        public string SetLeftCenter => "\uF77B";
        public string SetLeftRight => "\uF77C";
        public string SetNone => "\uF77D";
        public string SetRight => "\uF77E";
        public string ShieldHalfFull => "\uF77F";
        public string SignDirection => "\uF780";
        public string SignText => "\uF781";
        public string SignalOff => "\uF782";
        public string SquareRoot => "\uF783";
        public string StickerEmoji => "\uF784";
        public string Summit => "\uF785";
        public string SwordCross => "\uF786";
        public string TruckFast => "\uF787";
        public string Yammer => "\uF788";
        public string CastOff => "\uF789";
        public string HelpBox => "\uF78A";
        public string TimerSandFull => "\uF78B";
        public string Waves => "\uF78C";
        public string AlarmBell => "\uF78D";
        public string AlarmLight => "\uF78E";
        public string AndroidHead => "\uF78F";
        public string CheckDecagram => "\uF790";
        /// <summary>
        /// Each ArrowExpand member is its ArrowCollapse counterpart plus 4, because both groups use
        /// the down, left, right, up order in adjacent blocks. For example, ArrowCollapseLeft at
        /// U+F792 plus 4 gives ArrowExpandLeft at U+F796.
        /// </summary>
        public string ArrowCollapseDown => "\uF791";
        public string ArrowCollapseLeft => "\uF792";
        public string ArrowCollapseRight => "\uF793";
        public string ArrowCollapseUp => "\uF794";
        public string ArrowExpandDown => "\uF795";
        public string ArrowExpandLeft => "\uF796";
        public string ArrowExpandRight => "\uF797";
        public string ArrowExpandUp => "\uF798";
        public string BookLock => "\uF799";
        public string BookLockOpen => "\uF79A";
        public string BusArticulatedEnd => "\uF79B";
        public string BusArticulatedFront => "\uF79C";
        public string BusDoubleDecker => "\uF79D";
        public string BusSchool => "\uF79E";
        public string BusSide => "\uF79F";
        public string CameraGopro => "\uF7A0";
        public string CameraMeteringCenter => "\uF7A1";
        public string CameraMeteringMatrix => "\uF7A2";
        public string CameraMeteringPartial => "\uF7A3";
        public string CameraMeteringSpot => "\uF7A4";
        public string Cannabis => "\uF7A5";
        public string CarConvertible => "\uF7A6";
        public string CarEstate => "\uF7A7";
        public string CarHatchback => "\uF7A8";
        public string CarPickup => "\uF7A9";
        public string CarSide => "\uF7AA";
        public string CarSports => "\uF7AB";
        public string Caravan => "\uF7AC";
        public string Cctv => "\uF7AD";
        public string ChartDonut => "\uF7AE";
        public string ChartDonutVariant => "\uF7AF";
        public string ChartLineVariant => "\uF7B0";
        public string ChiliHot => "\uF7B1";
        public string ChiliMedium => "\uF7B2";
        public string ChiliMild => "\uF7B3";
        public string CloudBraces => "\uF7B4";
        public string CloudTags => "\uF7B5";
        public string ConsoleLine => "\uF7B6";
        public string Corn => "\uF7B7";
        public string CurrencyChf => "\uF7B8";
        public string CurrencyCny => "\uF7B9";
        public string CurrencyEth => "\uF7BA";
        /// <summary>
        /// U+F7BB is the third point in the range with no property: CurrencyEth is U+F7BA and
        /// CurrencyKrw jumps to U+F7BC.
        /// </summary>
        public string CurrencyKrw => "\uF7BC";
        public string CurrencySign => "\uF7BD";
        public string CurrencyTwd => "\uF7BE";
        public string DesktopClassic => "\uF7BF";
        public string DipSwitch => "\uF7C0";
        public string Donkey => "\uF7C1";
        public string DotsHorizontalCircle => "\uF7C2";
        public string DotsVerticalCircle => "\uF7C3";
        public string EarHearing => "\uF7C4";
        public string Elephant => "\uF7C5";
        public string Eventbrite => "\uF7C6";
        public string FoodCroissant => "\uF7C7";
        public string Forklift => "\uF7C8";
        public string Fuel => "\uF7C9";
        public string Gesture => "\uF7CA";
        public string GoogleAnalytics => "\uF7CB";
        public string GoogleAssistant => "\uF7CC";
        public string HeadphonesOff => "\uF7CD";
        public string HighDefinition => "\uF7CE";
        public string HomeAssistant => "\uF7CF";
        public string HomeAutomation => "\uF7D0";
        public string HomeCircle => "\uF7D1";
        public string LanguageGo => "\uF7D2";
        public string LanguageR => "\uF7D3";
        public string LavaLamp => "\uF7D4";
        public string LedStrip => "\uF7D5";
        public string Locker => "\uF7D6";
        public string LockerMultiple => "\uF7D7";
        public string MapMarkerOutline => "\uF7D8";
        public string Metronome => "\uF7D9";
        public string MetronomeTick => "\uF7DA";
        public string MicroSd => "\uF7DB";
        public string Mixer => "\uF7DC";
        public string MovieRoll => "\uF7DD";
        public string Mushroom => "\uF7DE";
        public string MushroomOutline => "\uF7DF";
        public string NintendoSwitch => "\uF7E0";
        public string Null => "\uF7E1";
        public string Passport => "\uF7E2";
        public string PeriodicTableCo2 => "\uF7E3";
        public string Pipe => "\uF7E4";
        public string PipeDisconnected => "\uF7E5";
        public string PowerSocketEu => "\uF7E6";
        public string PowerSocketUk => "\uF7E7";
        public string PowerSocketUs => "\uF7E8";
        public string Rice => "\uF7E9";
        public string Ring => "\uF7EA";
        public string Sass => "\uF7EB";
        public string SendLock => "\uF7EC";
        public string SoySauce => "\uF7ED";
        public string StandardDefinition => "\uF7EE";
        /// <summary>
        /// The digits in SurroundSound20 to SurroundSound71 belong to the names only, and the codes
        /// are simply consecutive, U+F7EF to U+F7F2. This differs from the battery-charging members
        /// below, whose suffixes do predict the code.
        /// </summary>
        public string SurroundSound20 => "\uF7EF";
        public string SurroundSound31 => "\uF7F0";
        public string SurroundSound51 => "\uF7F1";
        public string SurroundSound71 => "\uF7F2";
        public string TelevisionClassic => "\uF7F3";
        public string TextboxPassword => "\uF7F4";
        public string ThoughtBubble => "\uF7F5";
        public string ThoughtBubbleOutline => "\uF7F6";
        public string Trackpad => "\uF7F7";
        public string UltraHighDefinition => "\uF7F8";
        public string VanPassenger => "\uF7F9";
        public string VanUtility => "\uF7FA";
        public string Vanish => "\uF7FB";
        public string Video3d => "\uF7FC";
        public string Wall => "\uF7FD";
        public string Xmpp => "\uF7FE";
        public string AccountMultiplePlusOutline => "\uF7FF";
        public string AccountPlusOutline => "\uF800";
        public string GoogleAllo => "\uF801";
        public string Artist => "\uF802";
        public string Atlassian => "\uF803";
        public string Azure => "\uF804";
        public string Basketball => "\uF805";
        public string BatteryChargingWireless => "\uF806";
        /// <summary>
        /// The numbered wireless-charging members map suffix n to U+F806 plus n/10, with the
        /// unnumbered BatteryChargingWireless at U+F806 itself. For 50, U+F806 + 5 = U+F80B,
        /// matching BatteryChargingWireless50. The Alert and Outline variants follow at U+F810 and
        /// U+F811.
        /// </summary>
        public string BatteryChargingWireless10 => "\uF807";
        public string BatteryChargingWireless20 => "\uF808";
        public string BatteryChargingWireless30 => "\uF809";
        public string BatteryChargingWireless40 => "\uF80A";
        public string BatteryChargingWireless50 => "\uF80B";
        public string BatteryChargingWireless60 => "\uF80C";
        public string BatteryChargingWireless70 => "\uF80D";
        public string BatteryChargingWireless80 => "\uF80E";
        public string BatteryChargingWireless90 => "\uF80F";
        public string BatteryChargingWirelessAlert => "\uF810";
        public string BatteryChargingWirelessOutline => "\uF811";
        public string Bitcoin => "\uF812";
        public string BriefcaseOutline => "\uF813";
        public string CellphoneWireless => "\uF814";
        public string Clover => "\uF815";
        public string CommentQuestion => "\uF816";
        public string ContentSaveOutline => "\uF817";
        public string DeleteRestore => "\uF818";
        public string Door => "\uF819";
        public string DoorClosed => "\uF81A";
        public string DoorOpen => "\uF81B";
        public string FanOff => "\uF81C";
        public string FilePercent => "\uF81D";
        public string Finance => "\uF81E";
        public string FlashCircle => "\uF81F";
        public string FloorPlan => "\uF820";
        public string ForumOutline => "\uF821";
        public string Golf => "\uF822";
        public string GoogleHome => "\uF823";
        public string GuyFawkesMask => "\uF824";
        public string HomeAccount => "\uF825";
        public string HomeHeart => "\uF826";
        public string HotTub => "\uF827";
        public string Hulu => "\uF828";
        public string IceCream => "\uF829";
        public string ImageOff => "\uF82A";
        public string Karate => "\uF82B";
        public string Ladybug => "\uF82C";
        public string Notebook => "\uF82D";
        public string PhoneReturn => "\uF82E";
        /// <summary>
        /// PokerChip at U+F82F closes the range. From U+F68D to here are 419 points; leaving out
        /// U+F764, U+F765 and U+F7BB, the class declares 416 properties, one per remaining point,
        /// none repeated.
        /// </summary>
        public string PokerChip => "\uF82F";
    }
}
