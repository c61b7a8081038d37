/*
 * Maps readable names to single-character strings from the Unicode Private Use Area (U+E000
 * through U+F8FF), here U+F4DF to U+F68C. Private Use code points have no standard glyph, so a
 * value shows a meaningful symbol only when it is drawn with a font that defines those code
 * points. The 426 members are public get-only instance auto-properties with no logic. Their
 * backing fields are set when an instance is constructed and never written again. Declarations run
 * in strictly ascending code-point order, not name order, and four code points in the span have no
 * property.
 */
using System;
using System.Collections.Generic;

namespace Obbezo.Xam.SM.Models.Tools
{
    public partial class MaterialIcons
    {
        public string SubwayVariant { get; } = "\uF4DF";

        /// <summary>
        /// Each get-only auto-property initializer runs for every new instance, before any
        /// constructor body. With no setter, the value cannot be reassigned later, not even by a
        /// derived class. C# interns string literals, so the backing fields of different instances
        /// all refer to one shared string object per literal; two instances' Sunglasses values are
        /// reference-equal.
        /// </summary>
        public string Sunglasses { get; } = "\uF4E0";

        public string SwapHorizontal { get; } = "\uF4E1";

        public string SwapVertical { get; } = "\uF4E2";

        public string Swim { get; } = "\uF4E3";

        public string Switch { get; } = "\uF4E4";

        public string Sword { get; } = "\uF4E5";

        /// <summary>
        /// Related names here take adjacent code points: Sync is 0xF4E6, SyncAlert 0xF4E7 and
        /// SyncOff 0xF4E8. string.CompareOrdinal(Sync, SyncAlert) is negative because ordinal
        /// comparison works on the char values directly, 0xF4E6 against 0xF4E7.
        /// </summary>
        public string Sync { get; } = "\uF4E6";

        public string SyncAlert { get; } = "\uF4E7";

        public string SyncOff { get; } = "\uF4E8";

        public string Tab { get; } = "\uF4E9";

        public string TabUnselected { get; } = "\uF4EA";

        public string Table { get; } = "\uF4EB";

        /// <summary>
        /// Each property is a string, not a char. To get the numeric code point, index the first
        /// character: (int)TableColumnPlusAfter[0] evaluates to 0xF4EC, which is 62700. Going the
        /// other way, ((char)62700).ToString() equals TableColumnPlusAfter.
        /// </summary>
        public string TableColumnPlusAfter { get; } = "\uF4EC";

        public string TableColumnPlusBefore { get; } = "\uF4ED";

        public string TableColumnRemove { get; } = "\uF4EE";

        public string TableColumnWidth { get; } = "\uF4EF";

        public string TableEdit { get; } = "\uF4F0";

        public string TableLarge { get; } = "\uF4F1";

        public string TableRowHeight { get; } = "\uF4F2";

        public string TableRowPlusAfter { get; } = "\uF4F3";

        public string TableRowPlusBefore { get; } = "\uF4F4";

        public string TableRowRemove { get; } = "\uF4F5";

        public string Tablet { get; } = "\uF4F6";

        public string TabletAndroid { get; } = "\uF4F7";

        public string TabletIpad { get; } = "\uF4F8";

        public string Tag { get; } = "\uF4F9";

        public string TagFaces { get; } = "\uF4FA";

        public string TagMultiple { get; } = "\uF4FB";

        public string TagOutline { get; } = "\uF4FC";

        public string TagTextOutline { get; } = "\uF4FD";

        public string Target { get; } = "\uF4FE";

        /// <summary>
        /// Taxi at 0xF4FF (62719) is followed by the next property at 0xF500 (62720). The hex
        /// digits carry but the run stays consecutive, so the ascending order follows numeric
        /// value, not the textual look of the escape.
        /// </summary>
        public string Taxi { get; } = "\uF4FF";

        public string Teamviewer { get; } = "\uF500";

        public string Telegram { get; } = "\uF501";

        public string Television { get; } = "\uF502";

        public string TelevisionGuide { get; } = "\uF503";

        public string TemperatureCelsius { get; } = "\uF504";

        public string TemperatureFahrenheit { get; } = "\uF505";

        public string TemperatureKelvin { get; } = "\uF506";

        public string TennisBall { get; } = "\uF507";

        /// <summary>
        /// Tent returns 0xF508 and the next property, TextToSpeech, returns 0xF50A. U+F509 is
        /// therefore the first of the four code points in this span that no property returns, and a
        /// reverse lookup from code point to name built over these members finds no entry for it.
        /// </summary>
        public string Tent { get; } = "\uF508";

        public string TextToSpeech { get; } = "\uF50A";

        public string TextToSpeechOff { get; } = "\uF50B";

        public string Texture { get; } = "\uF50C";

        public string Theater { get; } = "\uF50D";

        public string ThemeLightDark { get; } = "\uF50E";

        public string Thermometer { get; } = "\uF50F";

        public string ThermometerLines { get; } = "\uF510";

        public string ThumbDown { get; } = "\uF511";

        public string ThumbDownOutline { get; } = "\uF512";

        public string ThumbUp { get; } = "\uF513";

        public string ThumbUpOutline { get; } = "\uF514";

        public string ThumbsUpDown { get; } = "\uF515";

        public string Ticket { get; } = "\uF516";

        public string TicketAccount { get; } = "\uF517";

        public string TicketConfirmation { get; } = "\uF518";

        public string Tie { get; } = "\uF519";

        public string Timelapse { get; } = "\uF51A";

        public string Timer { get; } = "\uF51B";

        /// <summary>
        /// Timer10 (0xF51C) comes before Timer3 (0xF51D), matching ordinal string order in which
        /// '1' sorts before '3'. Position is set by code point, so the numeric suffix in a name
        /// does not decide where a member sits.
        /// </summary>
        public string Timer10 { get; } = "\uF51C";

        public string Timer3 { get; } = "\uF51D";

        public string TimerOff { get; } = "\uF51E";

        public string TimerSand { get; } = "\uF51F";

        public string Timetable { get; } = "\uF520";

        public string ToggleSwitch { get; } = "\uF521";

        public string ToggleSwitchOff { get; } = "\uF522";

        public string Tooltip { get; } = "\uF523";

        public string TooltipEdit { get; } = "\uF524";

        public string TooltipImage { get; } = "\uF525";

        public string TooltipOutline { get; } = "\uF526";

        public string TooltipPlusOutline { get; } = "\uF527";

        public string TooltipText { get; } = "\uF528";

        public string ToothOutline { get; } = "\uF529";

        public string Tor { get; } = "\uF52A";

        public string TrafficLight { get; } = "\uF52B";

        public string Train { get; } = "\uF52C";

        public string Tram { get; } = "\uF52D";

        public string Transcribe { get; } = "\uF52E";

        public string TranscribeClose { get; } = "\uF52F";

        public string TransferRight { get; } = "\uF530";

        public string Tree { get; } = "\uF531";

        public string Trello { get; } = "\uF532";

        public string TrendingDown { get; } = "\uF533";

        public string TrendingNeutral { get; } = "\uF534";

        public string TrendingUp { get; } = "\uF535";

        public string Triangle { get; } = "\uF536";

        public string TriangleOutline { get; } = "\uF537";

        public string Trophy { get; } = "\uF538";

        public string TrophyAward { get; } = "\uF539";

        public string TrophyOutline { get; } = "\uF53A";

        public string TrophyVariant { get; } = "\uF53B";

        public string TrophyVariantOutline { get; } = "\uF53C";

        public string Truck { get; } = "\uF53D";

        public string TruckDelivery { get; } = "\uF53E";

        public string TshirtCrewOutline { get; } = "\uF53F";

        public string TshirtVOutline { get; } = "\uF540";

        public string Tumblr { get; } = "\uF541";

        public string TumblrReblog { get; } = "\uF542";

        public string Twitch { get; } = "\uF543";

        public string Twitter { get; } = "\uF544";

        public string TwitterBox { get; } = "\uF545";

        public string TwitterCircle { get; } = "\uF546";

        public string TwitterRetweet { get; } = "\uF547";

        public string Ubuntu { get; } = "\uF548";

        public string Umbraco { get; } = "\uF549";

        public string Umbrella { get; } = "\uF54A";

        public string UmbrellaOutline { get; } = "\uF54B";

        public string Undo { get; } = "\uF54C";

        public string UndoVariant { get; } = "\uF54D";

        public string UnfoldLessHorizontal { get; } = "\uF54E";

        public string UnfoldMoreHorizontal { get; } = "\uF54F";

        public string Ungroup { get; } = "\uF550";

        public string Untappd { get; } = "\uF551";

        public string Upload { get; } = "\uF552";

        public string Usb { get; } = "\uF553";

        public string VectorArrangeAbove { get; } = "\uF554";

        public string VectorArrangeBelow { get; } = "\uF555";

        public string VectorCircle { get; } = "\uF556";

        public string VectorCircleVariant { get; } = "\uF557";

        public string VectorCombine { get; } = "\uF558";

        public string VectorCurve { get; } = "\uF559";

        public string VectorDifference { get; } = "\uF55A";

        public string VectorDifferenceAb { get; } = "\uF55B";

        public string VectorDifferenceBa { get; } = "\uF55C";

        public string VectorIntersection { get; } = "\uF55D";

        public string VectorLine { get; } = "\uF55E";

        public string VectorPoint { get; } = "\uF55F";

        public string VectorPolygon { get; } = "\uF560";

        public string VectorPolyline { get; } = "\uF561";

        public string VectorSelection { get; } = "\uF562";

        public string VectorTriangle { get; } = "\uF563";

        public string VectorUnion { get; } = "\uF564";

        /// <summary>
        /// ShieldCheck breaks the name sequence. It returns 0xF565, between VectorUnion at 0xF564
        /// and Vibrate at 0xF566, because declarations follow code point. A new member placed at
        /// its code-point position keeps the ascending run that lets a reader find a value by
        /// scanning.
        /// </summary>
        public string ShieldCheck { get; } = "\uF565";

        public string Vibrate { get; } = "\uF566";

        /// <summary>
        /// Vibrate returns 0xF566 and VideoSwitch returns 0xF569, so U+F567 and U+F568 fall between
        /// them with no property. These are the second and third unreturned code points in the
        /// span.
        /// </summary>
        public string VideoSwitch { get; } = "\uF569";

        public string ViewAgenda { get; } = "\uF56A";

        public string ViewArray { get; } = "\uF56B";

        public string ViewCarousel { get; } = "\uF56C";

        public string ViewColumn { get; } = "\uF56D";

        public string ViewDashboard { get; } = "\uF56E";

        public string ViewDay { get; } = "\uF56F";

        public string ViewGrid { get; } = "\uF570";

        public string ViewHeadline { get; } = "\uF571";

        public string ViewList { get; } = "\uF572";

        public string ViewModule { get; } = "\uF573";

        public string ViewQuilt { get; } = "\uF574";

        public string ViewStream { get; } = "\uF575";

        public string ViewWeek { get; } = "\uF576";

        public string Vimeo { get; } = "\uF577";

        /// <summary>
        /// This member sorts before the previous one by name, yet it sits after it because its
        /// value, 0xF578, is one above the previous 0xF577.
        /// </summary>
        public string Venmo { get; } = "\uF578";

        public string Vk { get; } = "\uF579";

        public string VkBox { get; } = "\uF57A";

        public string VkCircle { get; } = "\uF57B";

        public string Vlc { get; } = "\uF57C";

        public string Voicemail { get; } = "\uF57D";

        public string VolumeHigh { get; } = "\uF57E";

        public string VolumeLow { get; } = "\uF57F";

        public string VolumeMedium { get; } = "\uF580";

        public string VolumeOff { get; } = "\uF581";

        public string Vpn { get; } = "\uF582";

        public string Walk { get; } = "\uF583";

        public string Wallet { get; } = "\uF584";

        public string WalletGiftcard { get; } = "\uF585";

        public string WalletMembership { get; } = "\uF586";

        public string WalletTravel { get; } = "\uF587";

        public string Wan { get; } = "\uF588";

        public string Watch { get; } = "\uF589";

        public string WatchExport { get; } = "\uF58A";

        public string WatchImport { get; } = "\uF58B";

        public string Water { get; } = "\uF58C";

        public string WaterOff { get; } = "\uF58D";

        public string WaterPercent { get; } = "\uF58E";

        public string WaterPump { get; } = "\uF58F";

        public string WeatherCloudy { get; } = "\uF590";

        public string WeatherFog { get; } = "\uF591";

        public string WeatherHail { get; } = "\uF592";

        public string WeatherLightning { get; } = "\uF593";

        public string WeatherNight { get; } = "\uF594";

        public string WeatherPartlyCloudy { get; } = "\uF595";

        public string WeatherPouring { get; } = "\uF596";

        public string WeatherRainy { get; } = "\uF597";

        public string WeatherSnowy { get; } = "\uF598";

        public string WeatherSunny { get; } = "\uF599";

        public string WeatherSunset { get; } = "\uF59A";

        public string WeatherSunsetDown { get; } = "\uF59B";

        public string WeatherSunsetUp { get; } = "\uF59C";

        public string WeatherWindy { get; } = "\uF59D";

        public string WeatherWindyVariant { get; } = "\uF59E";

        public string Web { get; } = "\uF59F";

        public string Webcam { get; } = "\uF5A0";

        public string Weight { get; } = "\uF5A1";

        public string WeightKilogram { get; } = "\uF5A2";

        public string Whatsapp { get; } = "\uF5A3";

        public string WheelchairAccessibility { get; } = "\uF5A4";

        public string WhiteBalanceAuto { get; } = "\uF5A5";

        public string WhiteBalanceIncandescent { get; } = "\uF5A6";

        public string WhiteBalanceIridescent { get; } = "\uF5A7";

        public string WhiteBalanceSunny { get; } = "\uF5A8";

        public string Wifi { get; } = "\uF5A9";

        public string WifiOff { get; } = "\uF5AA";

        public string Wii { get; } = "\uF5AB";

        public string Wikipedia { get; } = "\uF5AC";

        public string WindowClose { get; } = "\uF5AD";

        public string WindowClosed { get; } = "\uF5AE";

        public string WindowMaximize { get; } = "\uF5AF";

        public string WindowMinimize { get; } = "\uF5B0";

        public string WindowOpen { get; } = "\uF5B1";

        public string WindowRestore { get; } = "\uF5B2";

        public string Windows { get; } = "\uF5B3";

        public string Wordpress { get; } = "\uF5B4";

        public string Worker { get; } = "\uF5B5";

        public string Wrap { get; } = "\uF5B6";

        public string Wrench { get; } = "\uF5B7";

        public string Wunderlist { get; } = "\uF5B8";

        public string Xbox { get; } = "\uF5B9";

        public string XboxController { get; } = "\uF5BA";

        public string XboxControllerOff { get; } = "\uF5BB";

        public string Xda { get; } = "\uF5BC";

        public string Xing { get; } = "\uF5BD";

        public string XingBox { get; } = "\uF5BE";

        public string XingCircle { get; } = "\uF5BF";

        public string Xml { get; } = "\uF5C0";

        public string Yeast { get; } = "\uF5C1";

        public string Yelp { get; } = "\uF5C2";

        public string Youtube { get; } = "\uF5C3";

        public string ZipBox { get; } = "\uF5C4";

        /// <summary>
        /// From 0xF5C5 on, names no longer follow alphabetical order: SurroundSound,
        /// VectorRectangle and PlaylistCheck appear purely by ascending code point. To find a name,
        /// search the text rather than rely on alphabetical position.
        /// </summary>
        public string SurroundSound { get; } = "\uF5C5";

        public string VectorRectangle { get; } = "\uF5C6";

        public string PlaylistCheck { get; } = "\uF5C7";

        public string FormatLineStyle { get; } = "\uF5C8";

        public string FormatLineWeight { get; } = "\uF5C9";

        public string Translate { get; } = "\uF5CA";

        public string Voice { get; } = "\uF5CB";

        public string Opacity { get; } = "\uF5CC";

        public string NearMe { get; } = "\uF5CD";

        public string ClockAlertOutline { get; } = "\uF5CE";

        public string HumanPregnant { get; } = "\uF5CF";

        public string Sticker { get; } = "\uF5D0";

        public string ScaleBalance { get; } = "\uF5D1";

        public string AccountCardDetails { get; } = "\uF5D2";

        public string AccountMultipleMinus { get; } = "\uF5D3";

        public string AirplaneLanding { get; } = "\uF5D4";

        public string AirplaneTakeoff { get; } = "\uF5D5";

        public string AlertCircleOutline { get; } = "\uF5D6";

        public string Altimeter { get; } = "\uF5D7";

        public string Animation { get; } = "\uF5D8";

        public string BookMinus { get; } = "\uF5D9";

        public string BookOpenPageVariant { get; } = "\uF5DA";

        public string BookPlus { get; } = "\uF5DB";

        public string Boombox { get; } = "\uF5DC";

        public string Bullseye { get; } = "\uF5DD";

        public string CommentRemove { get; } = "\uF5DE";

        public string CameraOff { get; } = "\uF5DF";

        /// <summary>
        /// Values combine with ordinary text by concatenation. "Saved " + CheckCircle is seven
        /// chars long, six for the text and one for U+F5E0. Whether that last char shows as a
        /// symbol depends only on the font used to draw the whole string.
        /// </summary>
        public string CheckCircle { get; } = "\uF5E0";

        public string CheckCircleOutline { get; } = "\uF5E1";

        public string Candle { get; } = "\uF5E2";

        public string ChartBubble { get; } = "\uF5E3";

        public string CreditCardOff { get; } = "\uF5E4";

        public string CupOff { get; } = "\uF5E5";

        public string Copyright { get; } = "\uF5E6";

        public string CursorText { get; } = "\uF5E7";

        public string DeleteForever { get; } = "\uF5E8";

        public string DeleteSweep { get; } = "\uF5E9";

        public string DiceD20 { get; } = "\uF5EA";

        public string DiceD4 { get; } = "\uF5EB";

        public string DiceD6 { get; } = "\uF5EC";

        public string DiceD8 { get; } = "\uF5ED";

        public string Disc { get; } = "\uF5EE";

        public string EmailOpenOutline { get; } = "\uF5EF";

        public string EmailVariant { get; } = "\uF5F0";

        public string EvStation { get; } = "\uF5F1";

        public string FoodForkDrink { get; } = "\uF5F2";

        public string FoodOff { get; } = "\uF5F3";

        public string FormatTitle { get; } = "\uF5F4";

        public string GoogleMaps { get; } = "\uF5F5";

        public string HeartPulse { get; } = "\uF5F6";

        public string Highway { get; } = "\uF5F7";

        public string HomeMapMarker { get; } = "\uF5F8";

        public string Incognito { get; } = "\uF5F9";

        public string Kettle { get; } = "\uF5FA";

        public string LockPlus { get; } = "\uF5FB";

        /// <summary>
        /// LockPlus returns 0xF5FB and LogoutVariant returns 0xF5FD, leaving U+F5FC as the fourth
        /// and last code point in the span with no property.
        /// </summary>
        public string LogoutVariant { get; } = "\uF5FD";

        public string MusicNoteBluetooth { get; } = "\uF5FE";

        public string MusicNoteBluetoothOff { get; } = "\uF5FF";

        /// <summary>
        /// PageFirst crosses another hex boundary, from 0xF5FF (62975) on the previous member to
        /// 0xF600 (62976) here, still with no gap.
        /// </summary>
        public string PageFirst { get; } = "\uF600";

        public string PageLast { get; } = "\uF601";

        public string PhoneClassic { get; } = "\uF602";

        public string PriorityHigh { get; } = "\uF603";

        public string PriorityLow { get; } = "\uF604";

        public string Qqchat { get; } = "\uF605";

        public string Pool { get; } = "\uF606";

        public string RoundedCorner { get; } = "\uF607";

        public string Rowing { get; } = "\uF608";

        public string Saxophone { get; } = "\uF609";

        public string SignalVariant { get; } = "\uF60A";

        public string StackExchange { get; } = "\uF60B";

        public string SubdirectoryArrowLeft { get; } = "\uF60C";

        public string SubdirectoryArrowRight { get; } = "\uF60D";

        public string Textbox { get; } = "\uF60E";

        public string Violin { get; } = "\uF60F";

        public string VisualStudio { get; } = "\uF610";

        public string Wechat { get; } = "\uF611";

        public string Watermark { get; } = "\uF612";

        public string FileHidden { get; } = "\uF613";

        public string Application { get; } = "\uF614";

        public string ArrowCollapse { get; } = "\uF615";

        public string ArrowExpand { get; } = "\uF616";

        public string Bowl { get; } = "\uF617";

        public string Bridge { get; } = "\uF618";

        /// <summary>
        /// Inside this class, simple-name lookup finds member properties before imported types. The
        /// bare name Buffer therefore binds to this string property rather than to System.Buffer,
        /// which the using directive imports. Code added to this class that needs that type must
        /// write System.Buffer. The same holds for Application or Matrix wherever a non-generic
        /// type with that name is also in scope.
        /// </summary>
        public string Buffer { get; } = "\uF619";

        public string Chip { get; } = "\uF61A";

        public string ContentSaveSettings { get; } = "\uF61B";

        public string Dialpad { get; } = "\uF61C";

        /// <summary>
        /// Written with type arguments, Dictionary&lt;TKey, TValue&gt; still resolves to the
        /// generic collection type. Member lookup with type arguments discards members that have a
        /// different number of type parameters, and this property has none. A bare Dictionary
        /// inside this class means this string.
        /// </summary>
        public string Dictionary { get; } = "\uF61D";

        public string FormatHorizontalAlignCenter { get; } = "\uF61E";

        public string FormatHorizontalAlignLeft { get; } = "\uF61F";

        public string FormatHorizontalAlignRight { get; } = "\uF620";

        public string FormatVerticalAlignBottom { get; } = "\uF621";

        public string FormatVerticalAlignCenter { get; } = "\uF622";

        public string FormatVerticalAlignTop { get; } = "\uF623";

        public string Hackernews { get; } = "\uF624";

        public string HelpCircleOutline { get; } = "\uF625";

        public string Json { get; } = "\uF626";

        public string Lambda { get; } = "\uF627";

        public string Matrix { get; } = "\uF628";

        public string Meteor { get; } = "\uF629";

        public string Mixcloud { get; } = "\uF62A";

        public string SigmaLower { get; } = "\uF62B";

        public string SourceBranch { get; } = "\uF62C";

        public string SourceMerge { get; } = "\uF62D";

        public string Tune { get; } = "\uF62E";

        public string Webhook { get; } = "\uF62F";

        public string AccountSettings { get; } = "\uF630";

        public string AccountDetails { get; } = "\uF631";

        public string AppleKeyboardCaps { get; } = "\uF632";

        public string AppleKeyboardCommand { get; } = "\uF633";

        public string AppleKeyboardControl { get; } = "\uF634";

        public string AppleKeyboardOption { get; } = "\uF635";

        public string AppleKeyboardShift { get; } = "\uF636";

        public string BoxShadow { get; } = "\uF637";

        public string Cards { get; } = "\uF638";

        public string CardsOutline { get; } = "\uF639";

        public string CardsPlayingOutline { get; } = "\uF63A";

        public string CheckboxMultipleBlankCircle { get; } = "\uF63B";

        public string CheckboxMultipleBlankCircleOutline { get; } = "\uF63C";

        /// <summary>
        /// Long compound names map to the same one-char shape as short ones:
        /// CheckboxMultipleMarkedCircle returns only U+F63D. Renaming a property changes what
        /// callers must write, but not the string they receive.
        /// </summary>
        public string CheckboxMultipleMarkedCircle { get; } = "\uF63D";

        public string CheckboxMultipleMarkedCircleOutline { get; } = "\uF63E";

        public string CloudSync { get; } = "\uF63F";

        public string Collage { get; } = "\uF640";

        public string DirectionsFork { get; } = "\uF641";

        public string EraserVariant { get; } = "\uF642";

        public string Face { get; } = "\uF643";

        public string FaceProfile { get; } = "\uF644";

        public string FileTree { get; } = "\uF645";

        public string FormatAnnotationPlus { get; } = "\uF646";

        public string GasCylinder { get; } = "\uF647";

        public string GreasePencil { get; } = "\uF648";

        public string HumanFemale { get; } = "\uF649";

        public string HumanGreeting { get; } = "\uF64A";

        public string HumanHandsdown { get; } = "\uF64B";

        public string HumanHandsup { get; } = "\uF64C";

        public string HumanMale { get; } = "\uF64D";

        public string InformationVariant { get; } = "\uF64E";

        public string LeadPencil { get; } = "\uF64F";

        public string MapMarkerMinus { get; } = "\uF650";

        public string MapMarkerPlus { get; } = "\uF651";

        public string Marker { get; } = "\uF652";

        public string MessagePlus { get; } = "\uF653";

        public string Microscope { get; } = "\uF654";

        public string MoveResize { get; } = "\uF655";

        public string MoveResizeVariant { get; } = "\uF656";

        public string PawOff { get; } = "\uF657";

        public string PhoneMinus { get; } = "\uF658";

        public string PhonePlus { get; } = "\uF659";

        public string Pot { get; } = "\uF65A";

        public string PotMix { get; } = "\uF65B";

        public string SerialPort { get; } = "\uF65C";

        public string ShapeCirclePlus { get; } = "\uF65D";

        public string ShapePolygonPlus { get; } = "\uF65E";

        public string ShapeRectanglePlus { get; } = "\uF65F";

        public string ShapeSquarePlus { get; } = "\uF660";

        public string SkipNextCircle { get; } = "\uF661";

        public string SkipNextCircleOutline { get; } = "\uF662";

        public string SkipPreviousCircle { get; } = "\uF663";

        public string SkipPreviousCircleOutline { get; } = "\uF664";

        public string Spray { get; } = "\uF665";

        public string StopCircle { get; } = "\uF666";

        public string StopCircleOutline { get; } = "\uF667";

        public string TestTube { get; } = "\uF668";

        public string TextShadow { get; } = "\uF669";

        /// <summary>
        /// Variant members are independent values, not derived from a base. Tune returns 0xF62E
        /// while TuneVertical returns 0xF66A, 60 code points later, so no offset from one name's
        /// value produces another's.
        /// </summary>
        public string TuneVertical { get; } = "\uF66A";

        public string CartOff { get; } = "\uF66B";

        public string ChartGantt { get; } = "\uF66C";

        public string ChartScatterPlotHexbin { get; } = "\uF66D";

        public string ChartTimeline { get; } = "\uF66E";

        public string Discord { get; } = "\uF66F";

        public string FileRestore { get; } = "\uF670";

        public string LanguageC { get; } = "\uF671";

        public string LanguageCpp { get; } = "\uF672";

        public string Xaml { get; } = "\uF673";

        public string Bandcamp { get; } = "\uF674";

        public string CreditCardPlus { get; } = "\uF675";

        public string Itunes { get; } = "\uF676";

        public string BowTie { get; } = "\uF677";

        public string CalendarRange { get; } = "\uF678";

        public string CurrencyUsdOff { get; } = "\uF679";

        public string FlashRedEye { get; } = "\uF67A";

        public string Oar { get; } = "\uF67B";

        public string Piano { get; } = "\uF67C";

        /// <summary>
        /// Members sharing a prefix are not always contiguous. WeatherWindyVariant returns 0xF59E,
        /// while WeatherLightningRainy returns 0xF67D, far later in the span, so collecting one
        /// family means matching names, not taking a code-point range.
        /// </summary>
        public string WeatherLightningRainy { get; } = "\uF67D";

        public string WeatherSnowyRainy { get; } = "\uF67E";

        public string YinYang { get; } = "\uF67F";

        public string TowerBeach { get; } = "\uF680";

        public string TowerFire { get; } = "\uF681";

        public string DeleteCircle { get; } = "\uF682";

        public string Dna { get; } = "\uF683";

        public string Hamburger { get; } = "\uF684";

        public string Gondola { get; } = "\uF685";

        public string Inbox { get; } = "\uF686";

        public string ReorderHorizontal { get; } = "\uF687";

        public string ReorderVertical { get; } = "\uF688";

        public string ShieldHome { get; } = "\uF689";

        public string TagHeart { get; } = "\uF68A";

        public string Skull { get; } = "\uF68B";

        /// <summary>
        /// Solid is the highest value here, 0xF68C or 63116. With SubwayVariant at 62687 as the
        /// lowest, the span is 63116 - 62687 + 1 = 430 code points, of which 426 have a property. A
        /// member added after this one keeps the ascending order only if its code point exceeds
        /// 0xF68C.
        /// </summary>
        public string Solid { get; } = "\uF68C";
    }
}
